using System.Collections.Generic;

// 캐릭터 파츠 구성 (분류별 파츠 번들 이름)
public class CharacterGenerator
{
	public class CharacterElement
	{
		public string name;

		public CharacterElement(string name)
		{
			this.name = name;
		}
	}

	// "body", "face", "hair"
	public Dictionary<string, CharacterElement> currentConfiguration = new Dictionary<string, CharacterElement>();

	// 캐릭터 뼈대(루트)가 준비되어 캐릭터를 만들 수 있는지
	public static bool ReadyToUse
	{
		get { return CharacterManager.Instance.rootObject != null; }
	}

	public void ChangeElement(string category, string name)
	{
		currentConfiguration[category] = new CharacterElement(name);
	}
}
