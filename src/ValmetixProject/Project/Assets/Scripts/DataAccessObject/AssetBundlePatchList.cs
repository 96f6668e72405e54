/*
 * Holds one parsed patch list: the list's own bundle name and version, plus one PatchBundle per
 * text line.
 */
using System.IO;
using System.Collections.Generic;

// patchlist_{ver}_txt 의 내용. 한 줄에 번들 하나: 이름|새버전 (새버전이 0 이면 이름|0|이름|버전|NEW 또는 이름|0|NONE|NONE|DEL)
public class AssetBundlePatchList
{
	public class PatchBundle
	{
		public string	BundleName;
		public int		NewVersion;
		public string	BundlePath;
	}

	public string				BundleName;
	public int					NewVersion;
	public List<PatchBundle>	BundleList	= new List<PatchBundle>();

	public int BundleNum
	{
		get { return BundleList.Count; }
	}

	public void Parse(string text)
	{
		StringReader reader = new StringReader(text);
		string str;
		while ((str = reader.ReadLine()) != null)
		{
			// The split is capped at three parts, so the third part keeps any further '|'
			// characters. "abc|7" gives name abc, version 7 and an empty path. Blank names and
			// lines without '|' are skipped, and a version that is not a number becomes 0.
			string[] strSplit = str.Trim().Split(new char[] { '|' }, 3);
			if (strSplit.Length < 2 || strSplit[0].Length == 0)
				continue;

			PatchBundle bundle	= new PatchBundle();
			bundle.BundleName	= strSplit[0];
			int.TryParse(strSplit[1], out bundle.NewVersion);
			bundle.BundlePath	= strSplit.Length > 2 ? strSplit[2] : string.Empty;
			BundleList.Add(bundle);
		}
		reader.Close();
	}
}
