/*
 * Shows a message box built from an NGUI prefab and reports which button closed it. The shorter
 * VampireUI overloads fill in Ok and Info as defaults and pass everything to one method. That
 * method adds the prefab under a parent only while no earlier box is alive, then hands the texts
 * and options to the MessageBox component. MessageBox lays out its buttons and icon, and its
 * button handlers raise OnMessageBoxClosed with a Result before destroying the box object.
 */
using UnityEngine;

public static class VampireUI
{
	/// <summary>
	/// Holds the box created last. Unity reports a destroyed object as null, so a new box can be
	/// shown once the previous one has closed.
	/// </summary>
	private static GameObject MessageBoxInstance;

	#region MessageBox

	public static MessageBox ShowMessageBox(GameObject Parent, GameObject MessageBoxPrefab, string Title, string Message)
	{
		return ShowMessageBox(Parent, MessageBoxPrefab, Title, Message, MessageBox.Buttons.Ok, MessageBox.Icons.Info);
	}

	public static MessageBox ShowMessageBox(GameObject Parent, GameObject MessageBoxPrefab, string Title, string Message, MessageBox.Buttons Button)
	{
		return ShowMessageBox(Parent, MessageBoxPrefab, Title, Message, Button, MessageBox.Icons.Info);
	}

	public static MessageBox ShowMessageBox(GameObject Parent, GameObject MessageBoxPrefab, string Title, string Message, MessageBox.Buttons Button, MessageBox.Icons Icon)
	{
		// While a box is still alive, further calls create nothing and return null, so callers
		// must check the result before subscribing to OnMessageBoxClosed.
		if (MessageBoxInstance == null)
		{
			MessageBoxInstance = NGUITools.AddChild(Parent, MessageBoxPrefab);
			MessageBox Box = MessageBoxInstance.GetComponent<MessageBox>();
			Box.SetMessageBox(Parent, Title, Message, Button, Icon);

			return Box;
		}
	
		return null;
	}

	#endregion
}

public class MessageBox : MonoBehaviour
{
	#region Public Fields

	public UISprite SpriteBackground;
	public UISprite HeaderIcon;
	public UILabel LabelTitle;
	public UILabel LabelText;
	public UISprite ButtonOk;
	public UISprite ButtonCancel;

	#endregion

	#region Public Buttons and Icons

	public enum Buttons
	{
		Ok,
		Cancel,
		OkCancel
	}

	public enum Icons
	{
		Info,
		Warning,
		Error
	}

	#endregion

	#region Public Result

	public enum Result
	{
		Ok,
		Cancel
	}
	
	#endregion

	#region Constructors

	public MessageBox()
	{

	}

	#endregion

	#region Events and Delegates

	public delegate void BoxClosedEventHandler(Result result);

	public event BoxClosedEventHandler OnMessageBoxClosed;

	#endregion

	#region Start

	void Start()
	{
	
	}
	
	#endregion

	#region Update

	void Update()
	{
	
	}

	#endregion

	#region SetMessageBox

	public void SetMessageBox(GameObject Parent, string Title, string Message, Buttons Button, Icons Icon)
	{
		// The anchors refresh when the box is enabled. The background is anchored to Parent with
		// offsets of -5, -5, 5 and 5, which pushes each edge 5 units outward beyond Parent's
		// edges.
		SpriteBackground.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		SpriteBackground.SetAnchor(Parent, -5, -5, 5, 5);
		LabelTitle.text = Title;
		LabelText.text = Message;

		switch (Button)
		{
			case Buttons.Ok:
				ButtonOk.gameObject.SetActive(true);
				ButtonCancel.gameObject.SetActive(false);
				// With a single button, both anchors sit at the horizontal middle, offset by half
				// the button's width, which centres it. For example, a button 200 wide spans from
				// -100 to +100 around the middle.
				ButtonOk.leftAnchor.Set(0.5f, ButtonOk.localSize.x * -0.5f);
				ButtonOk.rightAnchor.Set(0.5f, ButtonOk.localSize.x * 0.5f);
				break;
			case Buttons.Cancel:
				ButtonOk.gameObject.SetActive(false);
				ButtonCancel.gameObject.SetActive(true);
				ButtonCancel.leftAnchor.Set(0.5f, ButtonCancel.localSize.x * -0.5f);
				ButtonCancel.rightAnchor.Set(0.5f, ButtonCancel.localSize.x * 0.5f);
				break;
			// With both buttons shown, each keeps the anchors it has in the prefab.
			case Buttons.OkCancel:
				ButtonOk.gameObject.SetActive(true);
				ButtonCancel.gameObject.SetActive(true);
				break;
		}

		switch (Icon)
		{
			// All three icon cases set the same sprite name.
			case Icons.Info:
				HeaderIcon.spriteName = "SmallExclamation_Icon";
				break;
			case Icons.Warning:
				HeaderIcon.spriteName = "SmallExclamation_Icon";
				break;
			case Icons.Error:
				HeaderIcon.spriteName = "SmallExclamation_Icon";
				break;
		}
	}

	#endregion

	#region OnButtonPressed

	public void OnButtonOkPressed()
	{
		// The result is delivered before the object is destroyed, so handlers run while the box
		// still exists.
		if (OnMessageBoxClosed != null)
		{
			OnMessageBoxClosed(Result.Ok);
		}

		NGUITools.Destroy(gameObject);
	}

	public void OnButtonCancelPressed()
	{
		if (OnMessageBoxClosed != null)
		{
			OnMessageBoxClosed(Result.Cancel);
		}

		NGUITools.Destroy(gameObject);
	}

	#endregion
}
