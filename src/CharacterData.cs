/*
 * Keeps the roster of playable characters and their saved progress. Load deserializes saved JSON
 * from SavedData into a list and an id-keyed dictionary. It then runs Init, which registers the
 * built-in roster, updating existing entries by id and appending new ones. Saved unlocked, used
 * and record values therefore survive, while the display data comes from code. If nothing is saved
 * or parsing fails, Reset rebuilds the roster, unlocks "Robin Hood" and saves. Both collections
 * are static and reached through the lazily created instance.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// One character's entry. JsonFx writes and reads these public fields by name, so renaming a field
/// changes the saved format.
/// </summary>
public class CharInfo {
	public string 	characterId;
	public string	fileName;
	public string	jsonPath;
	public string	skeletonId;
	public string	skinId;
	public float	scaleX;
	public float	scaleY;
	public bool		unlockable;
	public bool		unlocked;
	public int		used;
	public int		record;

	/// <summary>
	/// Rope colour components copied from the Color passed to AddCharInfo.
	/// </summary>
	public float r;
	public float g;
	public float b;
}

public class CharacterData  {
	private const string _keyCharacterData = "Characters";

	private static CharacterData _instance;

	/// <summary>
	/// The list keeps the order of Init, so GetCharInfo(int) indices and _characters[0] depend on
	/// that order. The dictionary mirrors the list by characterId.
	/// </summary>
	private static List<CharInfo> _characters 				= new List<CharInfo>();
	private static Dictionary<string, CharInfo> _charactersById = new Dictionary<string, CharInfo>();

	public void Load() {
		SavedData savedData = SavedData.Load(_keyCharacterData);

		if (savedData != null) {
			try {
				// A duplicate characterId in the saved data makes Dictionary.Add throw, which
				// takes the catch path below.
				CharInfo[] characters = JsonReader.Deserialize<CharInfo[]>(savedData.decryptedData);

				foreach (CharInfo character in characters) {
					_characters.Add(character);
					_charactersById.Add(character.characterId, character);
				}
			} catch (System.Exception e) {
				Debug.Log("" + e);
				// Reset clears both collections, so any entries added before the exception are
				// discarded.
				Reset();
			}
		} else {
			Reset ();
		}
	
		// Runs on both paths. After Reset, Init has already run once, and this second call just
		// rewrites the same entries in place.
		Init();
	}

	public void Save() {
		SavedData.Save(_characters, _keyCharacterData);
	}

	public void Reset() {
		_characters.Clear();
		_charactersById.Clear();

		// Clears the stored PlayerPrefs key that has the same name as the save key before the
		// roster is rebuilt.
		PlayerPrefs.DeleteKey(_keyCharacterData);
		// Calls through _instance, which is only set by the instance getter, so the singleton must
		// exist before Reset runs.
		_instance.Init();

		foreach (CharInfo character in _characters) {
			// "Robin Hood" is the one character unlocked at start, matching the default in
			// GetActiveCharacter.
			if (character.characterId == "Robin Hood") {
				character.unlocked = true;
			}
		}

		Save();
	}

	/// <summary>
	/// Inserts or updates by characterId. It never touches unlocked, used or record, so progress
	/// loaded earlier is kept. unlockable defaults to true.
	/// </summary>
	private void AddCharInfo(string characterId, string fileName, string jsonPath, string skeletonId, string skinId, 
                             float scaleX, float scaleY, Color ropeColor, bool unlockable = true) {		
		CharInfo characterInfo = null;

		if (_charactersById.ContainsKey(characterId)) {
			characterInfo = _charactersById[characterId];
		} else {
			characterInfo = new CharInfo();
			_characters.Add(characterInfo);
			_charactersById.Add(characterId, characterInfo);
		}

		characterInfo.characterId = characterId;
		characterInfo.fileName = fileName;
		characterInfo.jsonPath = jsonPath;
		characterInfo.skeletonId = skeletonId;
		characterInfo.skinId = skinId;
		characterInfo.scaleX = scaleX;
		characterInfo.scaleY = scaleY;
		characterInfo.r = ropeColor.r;
		characterInfo.g = ropeColor.g;
		characterInfo.b = ropeColor.b;
		characterInfo.unlockable = unlockable;
	}

	public void Init() {
		// Ninja is registered as not unlockable, so it is left out of prize draws and unlockable
		// counts. As the first entry, it is also the fallback in RandomizeCharacter.
		AddCharInfo("Ninja", "skeleton", "Animations/skeleton", "skeleton", "Ninja", 1, 1, RXColor.GetColorFromHex(0x000000), false );
		AddCharInfo("Robin Hood", "skeleton", "Animations/skeleton", "skeleton", "Robin Hood", 1, 1, RXColor.GetColorFromHex(0x004A1D));
		AddCharInfo("Tiroller", "skeleton", "Animations/skeleton", "skeleton", "Tiroller", 1, 1, RXColor.GetColorFromHex(0xD45F2A));		
		AddCharInfo("American Footballer", "skeleton", "Animations/skeleton", "skeleton", "American Footballer", 1, 1, RXColor.GetColorFromHex(0x124368));
		AddCharInfo("Astronaut", "skeleton", "Animations/skeleton", "skeleton", "Astronaut", 1, 1, RXColor.GetColorFromHex(0xD45F2A));
		AddCharInfo("Back To The Future", "skeleton", "Animations/skeleton", "skeleton", "Back To The Future", 1, 1, RXColor.GetColorFromHex(0x353535));
		AddCharInfo("Clown", "skeleton", "Animations/skeleton", "skeleton", "Clown", 1, 1, RXColor.GetColorFromHex(0xFF4E00));
		AddCharInfo("Constructor", "skeleton", "Animations/skeleton", "skeleton", "Constructor", 1, 1, RXColor.GetColorFromHex(0xFF7905));	
		AddCharInfo("Cook", "skeleton", "Animations/skeleton", "skeleton", "Cook", 1, 1, RXColor.GetColorFromHex(0x2F0000));		
		AddCharInfo("Dino", "skeleton", "Animations/skeleton", "skeleton", "Dino", 1, 1, RXColor.GetColorFromHex(0xCF2A42));		
		AddCharInfo("Diver", "skeleton", "Animations/skeleton", "skeleton", "Diver", 1, 1, RXColor.GetColorFromHex(0x303030));
		AddCharInfo("Dracula", "skeleton", "Animations/skeleton", "skeleton", "Dracula", 1, 1, RXColor.GetColorFromHex(0xF80000));
		AddCharInfo("James Bond", "skeleton", "Animations/skeleton", "skeleton", "James Bond", 1, 1, RXColor.GetColorFromHex(0xBF7D0B));
		AddCharInfo("Evil Knievel", "skeleton", "Animations/skeleton", "skeleton", "Evil Knievel", 1, 1, RXColor.GetColorFromHex(0x001E7B));		
		AddCharInfo("Farmer", "skeleton", "Animations/skeleton", "skeleton", "Farmer", 1, 1, RXColor.GetColorFromHex(0x1C6C39));	
		AddCharInfo("Fireman", "skeleton", "Animations/skeleton", "skeleton", "Fireman", 1, 1, RXColor.GetColorFromHex(0xD00000));		
		AddCharInfo("Freddy", "skeleton", "Animations/skeleton", "skeleton", "Freddy", 1, 1, RXColor.GetColorFromHex(0x404040));		
		AddCharInfo("Gorilla", "skeleton", "Animations/skeleton", "skeleton", "Gorilla", 1, 1, RXColor.GetColorFromHex(0x1C6C39));		
		AddCharInfo("Indiana Jones", "skeleton", "Animations/skeleton", "skeleton", "Indiana Jones", 1, 1, RXColor.GetColorFromHex(0x542104));
		AddCharInfo("Jordan", "skeleton", "Animations/skeleton", "skeleton", "Jordan", 1, 1, RXColor.GetColorFromHex(0xC40005));
		AddCharInfo("Knight", "skeleton", "Animations/skeleton", "skeleton", "Knight", 1, 1, RXColor.GetColorFromHex(0x222222));
		AddCharInfo("Mummy", "skeleton", "Animations/skeleton", "skeleton", "Mummy", 1, 1, RXColor.GetColorFromHex(0x685A4A));
		AddCharInfo("Piggy", "skeleton", "Animations/skeleton", "skeleton", "Piggy", 1, 1, RXColor.GetColorFromHex(0xFF7D7F));
		AddCharInfo("Pirate", "skeleton", "Animations/skeleton", "skeleton", "Pirate", 1, 1, RXColor.GetColorFromHex(0x985F0E));
		AddCharInfo("Pulp Fiction", "skeleton", "Animations/skeleton", "skeleton", "Pulp Fiction", 1, 1, RXColor.GetColorFromHex(0x000000));		
		AddCharInfo("Punk", "skeleton", "Animations/skeleton", "skeleton", "Punk", 1, 1, RXColor.GetColorFromHex(0x1B1310));		
		AddCharInfo("Robocop", "skeleton", "Animations/skeleton", "skeleton", "Robocop", 1, 1, RXColor.GetColorFromHex(0x3E3E3E));		
		AddCharInfo("Snow White", "skeleton", "Animations/skeleton", "skeleton", "Snow White", 1, 1, RXColor.GetColorFromHex(0xFD0200));
		AddCharInfo("Tarzan", "skeleton", "Animations/skeleton", "skeleton", "Tarzan", 1, 1, RXColor.GetColorFromHex(0x82300B));
		AddCharInfo("Tomb Raider", "skeleton", "Animations/skeleton", "skeleton", "Tomb Raider", 1, 1, RXColor.GetColorFromHex(0x6D3E0B));
		AddCharInfo("Zombie", "skeleton", "Animations/skeleton", "skeleton", "Zombie", 1, 1, RXColor.GetColorFromHex(0xEC0000));
		AddCharInfo("Star Wars", "skeleton", "Animations/skeleton", "skeleton", "Star Wars", 1, 1, RXColor.GetColorFromHex(0x00F217));

		AddCharInfo("Caveman", "skeleton", "Animations/skeleton", "skeleton", "Caveman", 1, 1, RXColor.GetColorFromHex(0xFD9C0A));
		AddCharInfo("Viking", "skeleton", "Animations/skeleton", "skeleton", "Viking", 1, 1, RXColor.GetColorFromHex(0xFF5116));
		AddCharInfo("Dog", "skeleton", "Animations/skeleton", "skeleton", "Dog", 1, 1, RXColor.GetColorFromHex(0x3C3C3C));
		AddCharInfo("Cow", "skeleton", "Animations/skeleton", "skeleton", "Cow", 1, 1, RXColor.GetColorFromHex(0xFFACAD));
		AddCharInfo("Devil", "skeleton", "Animations/skeleton", "skeleton", "Devil", 1, 1, RXColor.GetColorFromHex(0xF80000));
		AddCharInfo("Criminal", "skeleton", "Animations/skeleton", "skeleton", "Criminal", 1, 1, RXColor.GetColorFromHex(0x000000));
		AddCharInfo("Cowboy", "skeleton", "Animations/skeleton", "skeleton", "Cowboy", 1, 1, RXColor.GetColorFromHex(0xC89664));
		AddCharInfo("Cat", "skeleton", "Animations/skeleton", "skeleton", "Cat", 1, 1, RXColor.GetColorFromHex(0x000000));
		AddCharInfo("Nurse", "skeleton", "Animations/skeleton", "skeleton", "Nurse", 1, 1, RXColor.GetColorFromHex(0x910000));
		AddCharInfo("Hatman", "skeleton", "Animations/skeleton", "skeleton", "Hatman", 1, 1, RXColor.GetColorFromHex(0x000000));

		AddCharInfo("Alien", "skeleton", "Animations/skeleton", "skeleton", "Alien", 1, 1, RXColor.GetColorFromHex(0xC25AFD));
		AddCharInfo("Ballet", "skeleton", "Animations/skeleton", "skeleton", "Ballet", 1, 1, RXColor.GetColorFromHex(0xEC5789));
		AddCharInfo("Bear", "skeleton", "Animations/skeleton", "skeleton", "Bear", 1, 1, RXColor.GetColorFromHex(0x62231A));
		// Here the character id and the skin id differ; lookups by id must use the first string.
		AddCharInfo("Bird verschrikker", "skeleton", "Animations/skeleton", "skeleton", "BirdVerschrikker", 1, 1, RXColor.GetColorFromHex(0xF56100));
		AddCharInfo("Doctor", "skeleton", "Animations/skeleton", "skeleton", "Doctor", 1, 1, RXColor.GetColorFromHex(0xFFB79E));
		AddCharInfo("Hawai", "skeleton", "Animations/skeleton", "skeleton", "Hawai", 1, 1, RXColor.GetColorFromHex(0x73BE43));
		AddCharInfo("Indian", "skeleton", "Animations/skeleton", "skeleton", "Indian", 1, 1, RXColor.GetColorFromHex(0xCC4334));
		AddCharInfo("Captain", "skeleton", "Animations/skeleton", "skeleton", "Captain", 1, 1, RXColor.GetColorFromHex(0x303030));
		AddCharInfo("Rabbit", "skeleton", "Animations/skeleton", "skeleton", "Rabbit", 1, 1, RXColor.GetColorFromHex(0x626161));
		AddCharInfo("Rasta", "skeleton", "Animations/skeleton", "skeleton", "Rasta", 1, 1, RXColor.GetColorFromHex(0x030303));
		AddCharInfo("Santa", "skeleton", "Animations/skeleton", "skeleton", "Santa", 1, 1, RXColor.GetColorFromHex(0xE70000));
		AddCharInfo("Soldier", "skeleton", "Animations/skeleton", "skeleton", "Soldier", 1, 1, RXColor.GetColorFromHex(0x376322));
		AddCharInfo("King", "skeleton", "Animations/skeleton", "skeleton", "King", 1, 1, RXColor.GetColorFromHex(0xFFDB00));
	}

	/// <summary>
	/// The index follows the order of _characters; an index out of range throws.
	/// </summary>
	public CharInfo GetCharInfo(int idx) {
		return _characters[idx];
	}
	
	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown id.
	/// </summary>
	public CharInfo GetCharInfo(string characterId) {
		return _charactersById[characterId];
	}
	
	/// <summary>
	/// Fills a bag, with equal weight 1, with every character that is unlockable and still locked,
	/// then draws one.
	/// </summary>
	public CharInfo GetRandomPrizeCharacter() {
		ShuffleBag<CharInfo> bag = new ShuffleBag<CharInfo>();

		foreach (CharInfo characterInfo in _characters) {
			if (characterInfo.unlocked == false && characterInfo.unlockable == true) {
				bag.Add(characterInfo, 1);
			}
		}

		return bag.Next();
	}

	public int GetCharacterCount() {
		return _characters.Count;
	}

	public string GetActiveCharacter() {
		// A null or empty setting falls back to "Robin Hood", and that value is written back into
		// Settings.
		if (Settings.instance.activeCharacter == null || Settings.instance.activeCharacter.Equals(string.Empty)) {
			Settings.instance.activeCharacter = "Robin Hood";
		}

		return Settings.instance.activeCharacter;
	}

	public int CountUnlockableCharacters() {
		int count = 0;

		foreach (CharInfo character in _characters) {
			if (character.unlockable) {
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Counts characters that are unlockable but still locked. A character that is unlocked but not
	/// unlockable counts in CountUnlockedCharacters but not here.
	/// </summary>
	public int CountCharactersLeftToUnlock() {
		int count = 0;

		foreach (CharInfo character in _characters) {
			if (character.unlockable && character.unlocked == false) {
				count++;
			}
		}
		
		return count;
	}

	public int CountUnlockedCharacters() {
		int count = 0;
		
		foreach (CharInfo character in _characters) {
			if (character.unlocked) {
				count++;
			}
		}

		return count;
	}
	
	/// <summary>
	/// Draws uniformly among the unlocked characters. If none is unlocked, it falls back to the
	/// first entry so that a character is still chosen.
	/// </summary>
	public void RandomizeCharacter() {
		ShuffleBag<string> charBag = new ShuffleBag<string>();
		bool hasAChar = false;

		foreach (CharInfo character in _characters) {
			if (character.unlocked) {
				charBag.Add(character.characterId, 1);
				hasAChar = true;
			}
		}


		if (!hasAChar) {
			charBag.Add(_characters[0].characterId, 1);
		}

		Settings.instance.activeCharacter = charBag.Next();
	}

	/// <summary>
	/// Creates the object on first access. The character collections are static, so any instance
	/// sees the same data.
	/// </summary>
	public static CharacterData instance {
		get {
			if (_instance == null) {
				_instance = new CharacterData();
			}
			
			return _instance;
		}
	}
}
