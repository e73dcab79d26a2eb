/*
 * Builds a deadline from the inspector's hour, day, month and year fields when the component
 * wakes.
 */
using UnityEngine;
using System;

public class TGSTimeout : MonoBehaviour 
{
	public int hour;
	public int day;
	public int month;
	public int year;

	private DateTime timeout;
	
	void Awake()
	{
		timeout = new DateTime(year, month%13, day%32, hour%25, 00, 00);

		if (timeout.Subtract(DateTime.Now).TotalSeconds < 0)
		{
		}

	}
}
