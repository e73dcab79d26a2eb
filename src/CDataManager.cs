/*
 * Reads XML level and decoration data from Unity Resources text assets and turns it into
 * CLevelManager config structs. processLevel is the main path: it parses rewards, then counts
 * missions and zones to size arrays, then fills each zone through the static helpers for crystals,
 * enemies, items, decoration spawns and sub-zones. The item helper also sets weapon and shield
 * enable flags in a pair of arrays shared across every zone of the level. processSpawnDecoration
 * reads one enemy config straight from a decoration file's root element. Numbers parse with the
 * invariant culture, and almost every element the helpers read is required, so a missing one
 * throws instead of falling back to a default.
 */
using UnityEngine;
using System.Xml;
using System.Security.Cryptography;
using System;
using System.Globalization;

public class CDataManager
{
    private const uint BinaryFormatVersion = 1u;
    /// <summary>
    /// Backing field for the single instance; it is null until instance() is first called and is
    /// then reused.
    /// </summary>
    private static CDataManager _dataManager;

    /// <summary>
    /// Public static, non-readonly string fields, so any caller can read or reassign them at run
    /// time.
    /// </summary>
    public static string profileLoad = "profileLoad";
    public static string profileSave = "profileLoad";
    public static string initFile = "initializationFile";

    /// <summary>
    /// The constructor is private, so instances can only come from instance().
    /// </summary>
    private CDataManager()
    {

    }

    /// <summary>
    /// Lazily creates the shared instance on first use; every later call returns that same object.
    /// </summary>
    public static CDataManager instance()
    {
        // The instance is created only on the first call, when the field is still null.
        if (_dataManager == null)
        {
            _dataManager = new CDataManager();
        }
        return _dataManager;
    }

    void Awake()
    {

    }

	/// <summary>
	/// Builds one STRENEMYCONFIG slot per enemy type from the enemies/enemy children of node,
	/// choosing the slot from each element's id attribute. Slots for types that are not listed keep
	/// default values (zeros and null references). If the same id appears twice, the later element
	/// overwrites the fields the earlier one wrote.
	/// </summary>
	private static void _parseEnemy (out CLevelManager.STRENEMYCONFIG [] enemyConf, XmlNode node)
	{
		// The array length is the type count, so valid slot indices run from 0 to
		// NUM_LEVEL_ENEMIES_TYPES - 1.
		enemyConf = new CLevelManager.STRENEMYCONFIG [(int)CLevelManager.LEVEL_ENEMIES_TYPES.NUM_LEVEL_ENEMIES_TYPES];

		// Only direct enemies/enemy paths under node are read; enemy elements nested elsewhere are
		// not seen.
		foreach (XmlNode enemy in node.SelectNodes("enemies/enemy")) {

			// TIPO DE ENEMIGO
			string sEnemyType = enemy.Attributes.GetNamedItem("id").Value;
			// The index starts at the count value and is replaced by whichever branch below
			// matches the id.
			int iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.NUM_LEVEL_ENEMIES_TYPES;
			// Ids are matched with exact, case-sensitive string equality against each known name
			// in turn.
			if (sEnemyType.Equals ("enemySkeleton")){			iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SKELETON; }
			else if (sEnemyType.Equals ("enemySkeleton2")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SKELETON2; 
				// Only the three shooter ids (enemySkeleton2, enemyBigBat, enemyTrollShooter) read
				// timeBetweenShots, so that element is required for them and ignored for every
				// other type.
				enemyConf [iIndexType].fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyZombie")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_ZOMBIE; }
			else if (sEnemyType.Equals ("enemyBigBat")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_BIGBAT;
				// Same shots rule as enemySkeleton2; this value is written to the slot before the
				// shared fields below.
				enemyConf [iIndexType].fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyTrollShooter")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_TROLL_SHKELETON;
				enemyConf [iIndexType].fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyFatZombie")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_FAT_ZOMBIE; }
			else if (sEnemyType.Equals ("enemyGravekeeper")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GRAVEKEEPER;	}
			else if (sEnemyType.Equals ("enemyGhost")){			iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST; }
			else if (sEnemyType.Equals ("enemyGhostShooter")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST_SHOOTER; }
			else if (sEnemyType.Equals ("enemyGhostCircle")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST_CIRCLE; }
			else if (sEnemyType.Equals ("enemyTroll")){			iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_TROLL; }
			else if (sEnemyType.Equals ("enemyGoblin")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GOBLIN; }
			else if (sEnemyType.Equals ("enemySpider")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SPIDER; }
			else if (sEnemyType.Equals ("enemyBigTroll")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_BIGTROLL; }
			else if (sEnemyType.Equals ("enemyServant")){		iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SERVANT; }
			else if (sEnemyType.Equals ("enemyVampireZombie")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_VAMPIRE; }
			else if (sEnemyType.Equals ("enemyMinidragon")){	iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_MINIDRAGON; }
			else if (sEnemyType.Equals ("enemyArmor")){			iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_ARMOR; }
            else if (sEnemyType.Equals("enemyGnome")) { iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GNOME; }
            else if (sEnemyType.Equals("enemyJoker")) { iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_JOKER; }
            else if (sEnemyType.Equals("enemyMiniSpider")) { iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_MINISPIDER; }

            // Every element read below is required. SelectSingleNode returns null for a missing
            // element, and the InnerText access then throws. Convert.ToInt16 accepts only
            // whole-number text in the short range: "12" gives 12, while "12.5" or "40000" throws.
            enemyConf [iIndexType].inumStart 		= Convert.ToInt16 (enemy.SelectSingleNode("numStart").InnerText);
			// These run-time counters always start at zero and are not read from the XML.
			enemyConf [iIndexType].iNumEnemies		= 0;
			enemyConf [iIndexType].fWait 			= 0.0f;
			// Invariant-culture parsing makes "1.5" read as 1.5 on any device locale. Text with a
			// comma decimal separator, such as "1,5", is not read as one and a half.
			enemyConf [iIndexType].fStartTime 		= float.Parse (enemy.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			// The A, B and C limits and respawn times come from three separate tags each, and the
			// tag names must match the XML spelling exactly.
			enemyConf [iIndexType].fMaxA 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fMaxB 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fMaxC 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fRespawnTimeA 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fRespawnTimeB 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fRespawnTimeC 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
			// life and damage are whole-number Int16 values, unlike the float fields around them.
			enemyConf [iIndexType].iLife			= Convert.ToInt16 (enemy.SelectSingleNode("life").InnerText);
			enemyConf [iIndexType].iDamage			= Convert.ToInt16 (enemy.SelectSingleNode("damage").InnerText);
			enemyConf [iIndexType].fRotationSpeed 	= float.Parse (enemy.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fBetweenAttackTime 	= float.Parse (enemy.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);
			// The minimum and maximum critical damage are read independently; this code does not
			// check that min is at most max.
			enemyConf [iIndexType].fCriticalDamageMin 	= float.Parse (enemy.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fCriticalDamageMax 	= float.Parse (enemy.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fCriticalChance 		= float.Parse (enemy.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fScaleIndex 			= float.Parse (enemy.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
			enemyConf [iIndexType].fScaleIndexB 		= float.Parse (enemy.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);

			// The behavior element itself must exist, because its Attributes collection is
			// dereferenced here; only its type attribute is optional.
			if (enemy.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type") != null) {
				// The XML behavior type is 1-based: type="3" becomes 2 here before the range
				// check.
				int iValue = (Convert.ToInt16 (enemy.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type").Value) - 1);
				// The shifted value is stored only when it lies between TYPE_BOMBING and
				// TYPE_PARABOLIC inclusive; otherwise behavior keeps the slot's previous value,
				// which is the default for a fresh slot.
				if (iValue <= (int)CBehaviorFactory.TYPE.TYPE_PARABOLIC &&
					iValue >= (int)CBehaviorFactory.TYPE.TYPE_BOMBING) {
					enemyConf [iIndexType].behavior = (CBehaviorFactory.TYPE)iValue;
				}
			}

			// The whole behavior node is kept as a reference into the loaded XmlDocument, so other
			// code can read behavior-specific child elements from it later.
			enemyConf [iIndexType].behaviorNode = enemy.SelectSingleNode ("behavior");
			if (enemy.SelectSingleNode ("respawnType") != null) {
				// respawnType is also 1-based in the XML, so type="1" maps to enum value 0. When
				// the element is present it must carry a type attribute.
				enemyConf [iIndexType].respawnType  = (CBehaviorFactory.RESPAWN_TYPE)(Convert.ToInt16 (enemy.SelectSingleNode ("respawnType").Attributes.GetNamedItem ("type").Value) - 1);
			} else {
				// With no respawnType element, the enemy falls back to the INZONE respawn type.
				enemyConf [iIndexType].respawnType  = CBehaviorFactory.RESPAWN_TYPE.INZONE;
			}


		}
	}

	//ESPECIAL DECO
	private static void _parseSpawnDecoration (out CLevelManager.STRDECORATIONCONFIG decorConf, XmlNode node)
	{
		// Reads one spawnDecoration element: the decoration type from its id, wave timing and
		// counts from child elements, and a single enemy config and type from its enemies/enemy
		// list through _parseEnemySpawn. decorConf is created fresh, so decorationType keeps its
		// default value unless the id is "egg".
		decorConf = new CLevelManager.STRDECORATIONCONFIG ();

		// The id comes from the spawnDecoration element itself, not from its enemy children.
		string sEnemyType = node.Attributes.GetNamedItem("id").Value;
		int iIndexType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.NUM_LEVEL_ENEMIES_TYPES;
		// "egg" is the only decoration id recognized here.
		if (sEnemyType.Equals ("egg")){			decorConf.decorationType = (int)CDecoration.DECORATION_TYPE.TYPE_EGG; }

		// timeBetweenWaves and cadenceNpc are invariant-culture floats; numNpcs and numWaves must
		// be whole-number text in the Int16 range. All four elements are required.
		decorConf.timeBetweenWaves = float.Parse  (node.SelectSingleNode("timeBetweenWaves").InnerText, CultureInfo.InvariantCulture);
		decorConf.cadenceNpc = float.Parse  (node.SelectSingleNode("cadenceNpc").InnerText, CultureInfo.InvariantCulture);
		decorConf.numNpcs = (Convert.ToInt16 (node.SelectSingleNode ("numNpcs").InnerText));
		decorConf.numWaves = (Convert.ToInt16 (node.SelectSingleNode ("numWaves").InnerText));

		// ENEMIGO
		decorConf.enemyType = _parseEnemySpawn (out decorConf.enemyData, node);
	}

	/// <summary>
	/// Fills a single enemy config and returns the matched type, instead of filling a per-type
	/// array like _parseEnemy. Every enemy child writes into the same struct and the same return
	/// variable, so with several children the last one listed decides the returned type and
	/// overwrites the shared fields. With no children, it returns NUM_LEVEL_ENEMIES_TYPES and an
	/// empty config.
	/// </summary>
	private static int _parseEnemySpawn (out CLevelManager.STRENEMYCONFIG enemyConf, XmlNode node)
	{
		// The config is created fresh, so any field no enemy element sets keeps its default value.
		enemyConf = new CLevelManager.STRENEMYCONFIG ();

		// If no enemy element matches a known id, this count value is what the method returns.
		int enemyType =  (int)CLevelManager.LEVEL_ENEMIES_TYPES.NUM_LEVEL_ENEMIES_TYPES;

		// Same enemies/enemy path as _parseEnemy, read relative to the spawnDecoration node passed
		// in.
		foreach (XmlNode enemy in node.SelectNodes("enemies/enemy")) {

			// TIPO DE ENEMIGO
			string sEnemyType = enemy.Attributes.GetNamedItem("id").Value;
			// Writes each enemy id, and further down each parsed life value, to the Unity console.
			Debug.Log (sEnemyType + " ENEYTYPE");
			if (sEnemyType.Equals ("enemySkeleton")){			enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SKELETON; }
			else if (sEnemyType.Equals ("enemySkeleton2")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SKELETON2; 
				// As in _parseEnemy, only the three shooter types read timeBetweenShots.
				enemyConf.fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyZombie")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_ZOMBIE; }
			else if (sEnemyType.Equals ("enemyBigBat")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_BIGBAT;
				enemyConf.fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyTrollShooter")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_TROLL_SHKELETON;
				enemyConf.fBetweenShots = float.Parse (enemy.SelectSingleNode ("timeBetweenShots").InnerText, CultureInfo.InvariantCulture);}
			else if (sEnemyType.Equals ("enemyFatZombie")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_FAT_ZOMBIE; }
			else if (sEnemyType.Equals ("enemyGravekeeper")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GRAVEKEEPER;	}
			else if (sEnemyType.Equals ("enemyGhost")){			enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST; }
			else if (sEnemyType.Equals ("enemyGhostShooter")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST_SHOOTER; }
			else if (sEnemyType.Equals ("enemyGhostCircle")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GHOST_CIRCLE; }
			else if (sEnemyType.Equals ("enemyTroll")){			enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_TROLL; }
			else if (sEnemyType.Equals ("enemyGoblin")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GOBLIN; }
			else if (sEnemyType.Equals ("enemySpider")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SPIDER; }
			else if (sEnemyType.Equals ("enemyBigTroll")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_BIGTROLL; }
			else if (sEnemyType.Equals ("enemyServant")){		enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_SERVANT; }
			else if (sEnemyType.Equals ("enemyVampireZombie")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_VAMPIRE; }
			else if (sEnemyType.Equals ("enemyMinidragon")){	enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_MINIDRAGON; }
			else if (sEnemyType.Equals ("enemyArmor")){			enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_ARMOR; }
            else if (sEnemyType.Equals("enemyGnome")) { enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_GNOME; }
            else if (sEnemyType.Equals("enemyJoker")) { enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_JOKER; }
            else if (sEnemyType.Equals("enemyMiniSpider")) { enemyType = (int)CLevelManager.LEVEL_ENEMIES_TYPES.LETYPE_MINISPIDER; }
            // The required elements and parsing rules are the same as in _parseEnemy, but every
            // value lands in the one struct.
            enemyConf.inumStart 		= Convert.ToInt16 (enemy.SelectSingleNode("numStart").InnerText);
			enemyConf.iNumEnemies		= 0;
			enemyConf.fWait 			= 0.0f;
			enemyConf.fStartTime 		= float.Parse (enemy.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxA 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxB 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fMaxC 			= float.Parse (enemy.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeA 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeB 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fRespawnTimeC 	= float.Parse (enemy.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
			enemyConf.iLife				= Convert.ToInt16 (enemy.SelectSingleNode("life").InnerText);
			// Logs the life value right after parsing it.
			Debug.Log ("PARSE " + enemyConf.iLife );
			enemyConf.iDamage			= Convert.ToInt16 (enemy.SelectSingleNode("damage").InnerText);
			enemyConf.fRotationSpeed 	= float.Parse (enemy.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fBetweenAttackTime 	= float.Parse (enemy.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fCriticalDamageMin 	= float.Parse (enemy.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fCriticalDamageMax 	= float.Parse (enemy.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fCriticalChance 		= float.Parse (enemy.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fScaleIndex 			= float.Parse (enemy.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
			enemyConf.fScaleIndexB 		= float.Parse (enemy.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);

			// Same 1-based behavior mapping and inclusive TYPE_BOMBING..TYPE_PARABOLIC check as in
			// _parseEnemy.
			if (enemy.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type") != null) {
				int iValue = (Convert.ToInt16 (enemy.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type").Value) - 1);
				if (iValue <= (int)CBehaviorFactory.TYPE.TYPE_PARABOLIC &&
					iValue >= (int)CBehaviorFactory.TYPE.TYPE_BOMBING) {
					enemyConf.behavior = (CBehaviorFactory.TYPE)iValue;
				}
			}

			// Keeps a reference to this element's behavior node; a later enemy element replaces
			// it.
			enemyConf.behaviorNode = enemy.SelectSingleNode ("behavior");
			if (enemy.SelectSingleNode ("respawnType") != null) {
				// Same 1-based respawnType mapping as in _parseEnemy.
				enemyConf.respawnType  = (CBehaviorFactory.RESPAWN_TYPE)(Convert.ToInt16 (enemy.SelectSingleNode ("respawnType").Attributes.GetNamedItem ("type").Value) - 1);
			} else {
				// With no respawnType element, the default is INZONE.
				enemyConf.respawnType  = CBehaviorFactory.RESPAWN_TYPE.INZONE;
			}
		}
		// The type of the last enemy element processed, or the count value if none matched.
		return enemyType;
	}

	/// <summary>
	/// Fills a per-type item config array from items/item under node and also marks weapons and
	/// shields as enabled in arrays owned by the caller. The flag arrays are passed by ref and
	/// created only when null, so a single pair collects flags from every zone parsed in one level.
	/// A weapon granted by any zone's item list stays enabled for the whole level.
	/// </summary>
	private static void _parseItem (out CLevelManager.STRITEMCONFIG [] itemConf, XmlNode node, ref bool [] bWeaponsEnabled, ref bool [] bShieldsEnabled)
	{
		// A new item array is made on each call; item types that are not listed keep default
		// slots.
		itemConf = new CLevelManager.STRITEMCONFIG [(int)CLevelManager.LEVEL_ITEMS_TYPES.NUM_ITEMS_TYPES];
		// Both flag arrays are created together, but only when bWeaponsEnabled is null, so the
		// caller must pass either both null or both allocated; processLevel starts both as null.
		// Weapon flag 0 is then set true on every call, whatever the XML says.
		if (bWeaponsEnabled == null) {
			bWeaponsEnabled = new bool [(int)CLevelManager.USER_WEAPONS_TYPES.NUM_USER_WEAPONS_TYPES];
			bShieldsEnabled = new bool [(int)CLevelManager.USER_SHIELDS_TYPES.NUM_USER_SHIELD_TYPES];
		}

		//SHOOT DEFAULT ENABLED
		bWeaponsEnabled [0] =  true;


		// Each item id maps to a LEVEL_ITEMS_TYPES slot. The weapon items (itemShoot1 through
		// itemShoot15, itemShootTree, itemBomb, itemMeat, itemEnergy1, itemDynamite, itemDynamite2
		// and itemOption1) also set their USER_WEAPONS_TYPES flag, and itemShield1 to itemShield3
		// set shield flags 0 to 2. This method only ever sets flags to true and never clears one.
		foreach (XmlNode item in node.SelectNodes("items/item")) {

			// TIPO DE ITEM
			string sItemType = item.Attributes.GetNamedItem("id").Value;
			// The index starts at the item count and is replaced by the matching branch.
			int iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.NUM_ITEMS_TYPES;
			// Ids are matched with exact, case-sensitive equality, and several ids map to slot
			// names that differ from the id text.
			if (sItemType.Equals ("itemPotion")){			iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_POTION; }
			else if (sItemType.Equals ("itemDeath")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SKELETON_KEY; }
			else if (sItemType.Equals ("itemGrowUp")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_GROW_UP; }		
			else if (sItemType.Equals ("itemGrowDown")){	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHRINK; }	
			else if (sItemType.Equals ("itemHourglass")){	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_HOURGLASS; }	
			else if (sItemType.Equals ("itemHourglass2")){	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_HOURGLASS2; }	
			else if (sItemType.Equals ("itemKiller")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SPELL_KILL; }	
			else if (sItemType.Equals ("itemFlute")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SPELL_FLUTE; }	
			else if (sItemType.Equals ("itemRune")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SPELL_RUNE; }	
			else if (sItemType.Equals ("itemHeart")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_HEART; }	
			else if (sItemType.Equals ("itemHeart2")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_HEART2; }	
			else if (sItemType.Equals ("itemSpeed")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SPEED; }
			else if (sItemType.Equals ("itemSkeleton")){	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SKELETON2; }
			else if (sItemType.Equals ("itemJump")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_JUMP; }
			else if (sItemType.Equals ("itemDoubleJump")){	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_JUMP2; }	
			else if (sItemType.Equals ("itemOdin")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_ODIN; }
			else if (sItemType.Equals ("itemFlame")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT_FLAME; }
			else if (sItemType.Equals ("itemFreezer")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT_FREEZER; }
			else if (sItemType.Equals ("itemShoot1")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_FORK] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT1; }
			else if (sItemType.Equals ("itemShoot2")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SPIKE] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT2; }
			else if (sItemType.Equals ("itemShoot3")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_DAGGER] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT3; }
			else if (sItemType.Equals ("itemShoot4")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_HAMMER] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT4; }
			else if (sItemType.Equals ("itemShoot5")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ARROW] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT5; }
			else if (sItemType.Equals ("itemShoot6")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_BOOMERANG1] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT6; }
			else if (sItemType.Equals ("itemShoot7")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SWORD3] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT7; }
			else if (sItemType.Equals ("itemShoot8")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_MACE] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT8; }
			else if (sItemType.Equals ("itemShoot9")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SCYTHE] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT9; }
			else if (sItemType.Equals ("itemShoot10")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_BOMB] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT10; }
			else if (sItemType.Equals ("itemShoot11")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_KNIFE] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT11; }
			else if (sItemType.Equals ("itemShoot12")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_BOOMERANG2] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT12; }
			else if (sItemType.Equals ("itemShoot13")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SPELL1] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT13; }
			else if (sItemType.Equals ("itemShoot14")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SPELL2] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT14; }
			else if (sItemType.Equals ("itemShoot15")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_SPELL3] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT15; }
			else if (sItemType.Equals ("itemShootTree")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_NUT] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHOOT20; }
			else if (sItemType.Equals ("itemBomb")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ADVENTURER_BOMB] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_BOMB; }
			else if (sItemType.Equals ("itemMeat")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ADVENTURER_HAMBURGUER] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_MEAT; }
			else if (sItemType.Equals ("itemEnergy1")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ADVENTURER_LIGHT] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_ENERGY1; }
			else if (sItemType.Equals ("itemDynamite")){	bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ADVENTURER_DYNAMITE1] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_DYNAMITE; }
			else if (sItemType.Equals ("itemDynamite2")){	bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_ADVENTURER_DYNAMITE2] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_DYNAMITE2; }	
			else if (sItemType.Equals ("itemOption1")){		bWeaponsEnabled [(int)CLevelManager.USER_WEAPONS_TYPES.UWTYPE_OPTION1] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_OPTION1; }
			else if (sItemType.Equals ("itemTorch")){		iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_TORCH;	}
			else if (sItemType.Equals ("itemShield1")){		bShieldsEnabled [0] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHIELD1; }
			else if (sItemType.Equals ("itemShield2")){		bShieldsEnabled [1] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHIELD2; }
			else if (sItemType.Equals ("itemShield3")){		bShieldsEnabled [2] = true;	iIndexType = (int)CLevelManager.LEVEL_ITEMS_TYPES.LITYPE_SHIELD3; }
			
			// Same required-element rules as for enemies: numStart is whole-number Int16 text, and
			// the limits and times are invariant-culture floats.
			itemConf [iIndexType].inumStart 		= Convert.ToInt16 (item.SelectSingleNode("numStart").InnerText);
			// The live item counter and wait timer start at zero for each listed item.
			itemConf [iIndexType].iNumItems			= 0;
			itemConf [iIndexType].fWait 			= 0.0f;
			itemConf [iIndexType].fStartTime 		= float.Parse (item.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			// Items use their own tag names (maxItemsA..C, respawnItemsA..C), which differ from
			// the enemy tags.
			itemConf [iIndexType].fMaxA 			= float.Parse (item.SelectSingleNode("maxItemsA").InnerText, CultureInfo.InvariantCulture);
			itemConf [iIndexType].fMaxB 			= float.Parse (item.SelectSingleNode("maxItemsB").InnerText, CultureInfo.InvariantCulture);
			itemConf [iIndexType].fMaxC 			= float.Parse (item.SelectSingleNode("maxItemsC").InnerText, CultureInfo.InvariantCulture);
			itemConf [iIndexType].fRespawnTimeA 	= float.Parse (item.SelectSingleNode("respawnItemsA").InnerText, CultureInfo.InvariantCulture);
			itemConf [iIndexType].fRespawnTimeB 	= float.Parse (item.SelectSingleNode("respawnItemsB").InnerText, CultureInfo.InvariantCulture);
			itemConf [iIndexType].fRespawnTimeC 	= float.Parse (item.SelectSingleNode("respawnItemsC").InnerText, CultureInfo.InvariantCulture);
			// lifeTime is read for items and crystals but not for enemies.
			itemConf [iIndexType].fLifeTime			= float.Parse (item.SelectSingleNode("lifeTime").InnerText, CultureInfo.InvariantCulture);
			// requiredRestartsUnlock is required for every item and must be whole-number Int16
			// text.
			itemConf [iIndexType].requiredRestartsUnlock = (Convert.ToInt16 (item.SelectSingleNode("requiredRestartsUnlock").InnerText));
		}
	}

	/// <summary>
	/// Follows the same layout as _parseItem for crystals/crystal children, with four recognized
	/// ids and crystal-specific tag names. It sets no weapon or shield flags and reads no
	/// requiredRestartsUnlock.
	/// </summary>
	private static void _parseCrystals (out CLevelManager.STRITEMCONFIG [] crystalConf, XmlNode node)
	{
		// One slot per crystal type; crystal types that are not listed stay at defaults.
		crystalConf = new CLevelManager.STRITEMCONFIG [(int)CLevelManager.LEVEL_CRYSTALS_TYPES.NUM_LEVEL_CRYSTAL_TYPES];

		foreach (XmlNode crystal in node.SelectNodes("crystals/crystal")) {

			// The crystal id is matched exactly against itemCrystal and the three group ids.
			string sCrystalType = crystal.Attributes.GetNamedItem("id").Value;
			int iIndexType = (int)CLevelManager.LEVEL_CRYSTALS_TYPES.NUM_LEVEL_CRYSTAL_TYPES;
			if (sCrystalType.Equals ("itemCrystal")){			iIndexType = (int)CLevelManager.LEVEL_CRYSTALS_TYPES.LCTYPE_DEFAULT; }
			else if (sCrystalType.Equals ("itemGroupCrystal1")){		iIndexType = (int)CLevelManager.LEVEL_CRYSTALS_TYPES.LCTYPE_GROUP_1; }
			else if (sCrystalType.Equals ("itemGroupCrystal2")){			iIndexType = (int)CLevelManager.LEVEL_CRYSTALS_TYPES.LCTYPE_GROUP_2; }
			else if (sCrystalType.Equals ("itemGroupCrystal3")){			iIndexType = (int)CLevelManager.LEVEL_CRYSTALS_TYPES.LCTYPE_GROUP_3; }

			// numStart is Int16 text; the live counter and wait timer start at zero.
			crystalConf [iIndexType].inumStart 			= Convert.ToInt16 (crystal.SelectSingleNode("numStart").InnerText);
			crystalConf [iIndexType].iNumItems			= 0;
			crystalConf [iIndexType].fWait 				= 0.0f;
			crystalConf [iIndexType].fStartTime 		= float.Parse (crystal.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
			// Crystal tags are maxCrystalsA..C and respawnCrystalsA..C, each required.
			crystalConf [iIndexType].fMaxA 				= float.Parse (crystal.SelectSingleNode("maxCrystalsA").InnerText, CultureInfo.InvariantCulture);
			crystalConf [iIndexType].fMaxB 				= float.Parse (crystal.SelectSingleNode("maxCrystalsB").InnerText, CultureInfo.InvariantCulture);
			crystalConf [iIndexType].fMaxC 				= float.Parse (crystal.SelectSingleNode("maxCrystalsC").InnerText, CultureInfo.InvariantCulture);
			crystalConf [iIndexType].fRespawnTimeA 		= float.Parse (crystal.SelectSingleNode("respawnCrystalsA").InnerText, CultureInfo.InvariantCulture);
			crystalConf [iIndexType].fRespawnTimeB 		= float.Parse (crystal.SelectSingleNode("respawnCrystalsB").InnerText, CultureInfo.InvariantCulture);
			crystalConf [iIndexType].fRespawnTimeC 		= float.Parse (crystal.SelectSingleNode("respawnCrystalsC").InnerText, CultureInfo.InvariantCulture);
			// lifeTime is required for every crystal.
			crystalConf [iIndexType].fLifeTime			= float.Parse (crystal.SelectSingleNode("lifeTime").InnerText, CultureInfo.InvariantCulture);
		}
	}

    /// <summary>
    /// Loads Data/Decorations/ plus sFile as a TextAsset from a Resources folder, where sFile is a
    /// Resources path without a file extension. It then reads one enemy config directly from the
    /// children of the root spawnDecoration element, not from an enemies/enemy list.
    /// timeBetweenShots is not read here, so fBetweenShots keeps its default value.
    /// </summary>
    public void processSpawnDecoration(string sFile, out CLevelManager.STRENEMYCONFIG enemyConf)
    {
		// Resources.Load returns null when no text asset exists at that path, and the txt.text
		// access below then throws.
		TextAsset txt = (TextAsset)Resources.Load("Data/Decorations/" + sFile, typeof(TextAsset));
        // Logs the loaded asset to the Unity console.
        Debug.Log(txt);
        XmlDocument xmldoc = new XmlDocument();
        // LoadXml throws an XmlException if the asset text is not well-formed XML.
        xmldoc.LoadXml(txt.text);

		// The root must be named spawnDecoration; otherwise main is null and the first field read
		// throws.
		XmlNode main = xmldoc.SelectSingleNode("spawnDecoration");

        // The config is created fresh, so only the fields assigned below carry values from the
        // file.
        enemyConf = new CLevelManager.STRENEMYCONFIG();

        // All of these child elements are required on the root and follow the same Int16 and
        // invariant-float rules as _parseEnemy.
        enemyConf.inumStart = Convert.ToInt16(main.SelectSingleNode("numStart").InnerText);
        enemyConf.iNumEnemies = 0;
        enemyConf.fWait = 0.0f;
        enemyConf.fStartTime = float.Parse(main.SelectSingleNode("startTime").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxA = float.Parse(main.SelectSingleNode("maxeEnemiesA").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxB = float.Parse(main.SelectSingleNode("maxeEnemiesB").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fMaxC = float.Parse(main.SelectSingleNode("maxeEnemiesC").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fRespawnTimeA = float.Parse(main.SelectSingleNode("respawnEnemiesA").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fRespawnTimeB = float.Parse(main.SelectSingleNode("respawnEnemiesB").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fRespawnTimeC = float.Parse(main.SelectSingleNode("respawnEnemiesC").InnerText, CultureInfo.InvariantCulture);
        enemyConf.iLife = Convert.ToInt16(main.SelectSingleNode("life").InnerText);
        enemyConf.iDamage = Convert.ToInt16(main.SelectSingleNode("damage").InnerText);
        enemyConf.fRotationSpeed = float.Parse(main.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fBetweenAttackTime = float.Parse(main.SelectSingleNode("betweenAttackTime").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fCriticalDamageMin = float.Parse(main.SelectSingleNode("criticalDamageMin").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fCriticalDamageMax = float.Parse(main.SelectSingleNode("criticalDamageMax").InnerText, CultureInfo.InvariantCulture);
        enemyConf.fCriticalChance = float.Parse(main.SelectSingleNode("criticalChance").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fScaleIndex = float.Parse(main.SelectSingleNode("scaleIndex").InnerText, CultureInfo.InvariantCulture);
		enemyConf.fScaleIndexB = float.Parse(main.SelectSingleNode("scaleIndexB").InnerText, CultureInfo.InvariantCulture);

		// The behavior element is required, its type attribute is optional, and the value is
		// 1-based with the same inclusive range check as the helpers.
		if (main.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type") != null) {
			int iValue = (Convert.ToInt16 (main.SelectSingleNode ("behavior").Attributes.GetNamedItem ("type").Value) - 1);
			if (iValue <= (int)CBehaviorFactory.TYPE.TYPE_PARABOLIC &&
				iValue >= (int)CBehaviorFactory.TYPE.TYPE_BOMBING) {
				enemyConf.behavior = (CBehaviorFactory.TYPE)iValue;
			}
		}

		enemyConf.behaviorNode = main.SelectSingleNode ("behavior");
		// respawnType is optional and falls back to INZONE.
		if (main.SelectSingleNode ("respawnType") != null) {
			enemyConf.respawnType  = (CBehaviorFactory.RESPAWN_TYPE)(Convert.ToInt16 (main.SelectSingleNode ("respawnType").Attributes.GetNamedItem ("type").Value) - 1);
		} else {
			enemyConf.respawnType  = CBehaviorFactory.RESPAWN_TYPE.INZONE;
		}
    }

    /// <summary>
    /// Parses Data/Levels/ plus sFile into a STRMATCHCONFIG. It reads the reward table first, then
    /// sizes the per-mission arrays, then builds each zone with the static helpers. fMathTime
    /// receives a copy of each mission's time. The weapon and shield flag arrays start as null and
    /// are created by the first _parseItem call, so a level with no zones returns both as null.
    /// </summary>
    public void processLevel(string sFile, out CLevelManager.STRMATCHCONFIG mathConfig, out float[] fMathTime, out bool [] bWeaponsEnabled, out bool [] bShieldsEnabled)
    {
		// Both flags must start null so the first zone's _parseItem call creates both arrays
		// together.
		bWeaponsEnabled = null;
		bShieldsEnabled = null;

        // A fresh config, so fields not set below keep their default values.
        mathConfig = new CLevelManager.STRMATCHCONFIG();
		// Same Resources rules as processSpawnDecoration: the path has no extension, and a missing
		// asset gives null, which makes the txt.text access below throw.
		TextAsset txt = (TextAsset)Resources.Load("Data/Levels/" + sFile, typeof(TextAsset));
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(txt.text);

        // The root element must be named level.
        XmlNode main = xmldoc.SelectSingleNode("level");

		// REWARDS
		mathConfig.rewardData = new CLevelManager.STRREWARDCONFIG [(int)CLevelManager.LEVEL_REWARD_TYPES.NUM_LEVEL_REWARD_TYPES];

		// rewardData has one slot per reward type. Only the ids rewardCoin and rewardAmmo are
		// recognized, and a repeated id overwrites its slot.
		foreach (XmlNode reward in main.SelectNodes("rewards/reward")) {

			string sRewardType = reward.Attributes.GetNamedItem("id").Value;
			int iRewardType = (int)CLevelManager.LEVEL_REWARD_TYPES.NUM_LEVEL_REWARD_TYPES;
			if (sRewardType.Equals ("rewardCoin")){				iRewardType = (int)CLevelManager.LEVEL_REWARD_TYPES.LRTYPE_COINS; }
			else if (sRewardType.Equals ("rewardAmmo")){		iRewardType = (int)CLevelManager.LEVEL_REWARD_TYPES.LRTYPE_AMMO; }

			// chances is an invariant-culture float; minValue, maxValue and lifeTime are
			// whole-number text converted with Convert.ToInt16 and then stored into the struct
			// fields.
			mathConfig.rewardData [iRewardType].fChance		 	= float.Parse (reward.SelectSingleNode("chances").InnerText, CultureInfo.InvariantCulture);
			mathConfig.rewardData [iRewardType].fMinValue	 	= Convert.ToInt16 (reward.SelectSingleNode("minValue").InnerText);
			mathConfig.rewardData [iRewardType].fMaxValue	 	= Convert.ToInt16 (reward.SelectSingleNode("maxValue").InnerText);
			mathConfig.rewardData [iRewardType].fLifeTime	 	= Convert.ToInt16 (reward.SelectSingleNode("lifeTime").InnerText);
		}

		// The first pass only counts missions, so every per-mission array can be sized before any
		// mission is filled.
		int numMissions = 0;
		foreach (XmlNode mision in main.SelectNodes("missions/mission")) {
			numMissions++;
		}
		mathConfig.iNumMissions = numMissions;

		// All per-mission arrays share this length. A level with no missions gets zero-length
		// arrays, and the loop below does nothing.
		fMathTime = new float [mathConfig.iNumMissions];
		mathConfig.iPlayerStartLife = new int [mathConfig.iNumMissions];
		mathConfig.fTime = new float [mathConfig.iNumMissions];
		mathConfig.iTargetScore = new int [mathConfig.iNumMissions];
		mathConfig.iTargetEnemies = new int [mathConfig.iNumMissions];
		mathConfig.iNumZones = new int [mathConfig.iNumMissions];
		// This is a jagged array: each mission's row is created once that mission's zones have
		// been counted.
		mathConfig.zoneData = new CLevelManager.STRZONECONFIG [mathConfig.iNumMissions][];

		// The second pass fills the arrays in document order, with slots chosen by each mission's
		// id.
		foreach (XmlNode mision in main.SelectNodes("missions/mission")) {

			// The mission id attribute is used directly as the array index, so ids must be
			// distinct and run from 0 to count-1. For example, three missions need ids 0, 1 and 2,
			// in any order; a repeated id overwrites its slot and leaves another slot unfilled.
			int iMissionId = Convert.ToInt16 (mision.Attributes.GetNamedItem ("id").Value);
			mathConfig.iPlayerStartLife [iMissionId]	= Convert.ToInt16 (mision.SelectSingleNode ("playerLife").InnerText);
			// missionTime is parsed as Int16 and stored in a float, so it must be whole-number
			// text: "90" gives 90.0f.
			mathConfig.fTime [iMissionId] 				= Convert.ToInt16 (mision.SelectSingleNode ("missionTime").InnerText);
			// The out array receives the same value as the config, so it stays aligned with it by
			// mission id.
			fMathTime [iMissionId] 						= mathConfig.fTime [iMissionId];
			mathConfig.iTargetScore [iMissionId] 		= Convert.ToInt16 (mision.SelectSingleNode ("scoreTarget").InnerText);
			mathConfig.iTargetEnemies [iMissionId] 		= Convert.ToInt16 (mision.SelectSingleNode ("enemiesTarget").InnerText);

			// Zones are counted first so this mission's zone array can be sized exactly.
			int numZones = 0;
			foreach (XmlNode zone in mision.SelectNodes("zones/zone")) {
				numZones++;
			}
			mathConfig.zoneData [iMissionId] = new CLevelManager.STRZONECONFIG [numZones];
			// iNumZones holds the same value as the row's length.
			mathConfig.iNumZones [iMissionId] = numZones;

			// Zones fill slots in document order through iZone. The id attribute is stored in
			// idZone but, unlike mission ids, does not choose the slot.
			int iZone = 0;
			foreach (XmlNode zone in mision.SelectNodes("zones/zone")) {
				// The zone id must be whole-number text in the Int16 range.
				int idZone = Convert.ToInt16 (zone.Attributes.GetNamedItem ("id").Value);
				mathConfig.zoneData [iMissionId] [iZone].idZone 			= idZone;
				// The per-zone maxCrystals, maxEnemies and maxItems are required whole numbers.
				mathConfig.zoneData [iMissionId] [iZone].iMaxCrystals 		= Convert.ToInt16 (zone.SelectSingleNode ("maxCrystals").InnerText);
				mathConfig.zoneData [iMissionId] [iZone].iMaxEnemies 		= Convert.ToInt16 (zone.SelectSingleNode ("maxEnemies").InnerText);
				mathConfig.zoneData [iMissionId] [iZone].iMaxItems 			= Convert.ToInt16 (zone.SelectSingleNode ("maxItems").InnerText);

				// Each zone gets its own crystal, enemy and item arrays. The item call also
				// updates the weapon and shield flags shared across the level, so it depends on
				// the null start set above.
				_parseCrystals (out mathConfig.zoneData[iMissionId][iZone].crystalsData, zone);
				_parseEnemy (out mathConfig.zoneData[iMissionId][iZone].enemiesData, zone);
				_parseItem (out mathConfig.zoneData[iMissionId][iZone].itemsData, zone, ref bWeaponsEnabled, ref bShieldsEnabled);

				//ESPECIAL DECO
				foreach (XmlNode spawnDecoration in zone.SelectNodes("spawnDecorations/spawnDecoration")) {
					// Each spawnDecoration overwrites the zone's single decorationData, so when
					// several are listed only the last remains; with none, decorationData keeps
					// its default value.
					_parseSpawnDecoration (out mathConfig.zoneData[iMissionId][iZone].decorationData, spawnDecoration);
				}

				// SUB-ZONAS
				int numSubZones = 0;
				// Sub-zones are counted first to size their array.
				foreach (XmlNode subZone in zone.SelectNodes("subZones/subZone")) {
					numSubZones++;
				}

				// iNumSubZones holds the same value as the sub-zone array length.
				mathConfig.zoneData[iMissionId][iZone].iNumSubZones = numSubZones;
				mathConfig.zoneData [iMissionId] [iZone].subZoneData = new CLevelManager.STRSUBZONECONFIG [numSubZones];
				int iSubZone = 0;
				// Sub-zones fill slots in document order. Each reads only an id, maxEnemies and an
				// enemies/enemy list, with no crystals, items or decorations.
				foreach (XmlNode subZone in zone.SelectNodes("subZones/subZone")) {
					// The sub-zone id is stored but does not choose the slot.
					mathConfig.zoneData [iMissionId] [iZone].subZoneData [iSubZone].idSubZone 			= Convert.ToInt16 (subZone.Attributes.GetNamedItem ("id").Value);
					mathConfig.zoneData [iMissionId] [iZone].subZoneData [iSubZone].iMaxEnemies 		= Convert.ToInt16 (subZone.SelectSingleNode ("maxEnemies").InnerText);

					mathConfig.zoneData[iMissionId][iZone].subZoneData[iSubZone].enemiesData = new CLevelManager.STRENEMYCONFIG [(int)CLevelManager.LEVEL_ENEMIES_TYPES.NUM_LEVEL_ENEMIES_TYPES];
					// _parseEnemy assigns its own new array to this out field, replacing the one
					// created on the line above.
					_parseEnemy (out mathConfig.zoneData[iMissionId][iZone].subZoneData[iSubZone].enemiesData, subZone);
					// Advances to the next sub-zone slot.
					iSubZone++;
				}
				// Advances to the next zone slot after all of this zone's parts are filled.
				iZone++;
			}
		}
    }

    public void iniProfile()
    {
    }

    public void processProfile(string sFile)
    {
    }

    public void saveProfile(string sFile)
    {
        // GameObject.Find returns null when no active object named Profile exists, and the
        // GetComponent call then throws.
        CProfile c = GameObject.Find("Profile").GetComponent<CProfile>();
    } 

	/// <summary>
	/// Compares two byte arrays element by element: it returns false on a length mismatch or at the
	/// first differing byte, and true otherwise. Two empty arrays compare equal, and a null
	/// argument throws on the Length access.
	/// </summary>
	private bool CompareArray(byte[] FirstArray, byte[] SecondArray)
	{
		// Checking lengths first keeps the loop below from indexing past the end of the shorter
		// array.
		if (FirstArray.Length != SecondArray.Length)
			return false;
		
		// Stops at the first mismatch instead of scanning the whole array.
		for (int iBytes = 0; iBytes < FirstArray.Length; iBytes++)
		{
			if (FirstArray[iBytes] != SecondArray[iBytes])
			{
				return false;
			}
		}
		
		// Reached only when the lengths match and every byte is equal.
		return true;
	}
}
