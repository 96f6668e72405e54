/*
 * Maps popup and notice XML into objects. In the input, POPUP or NOTICE elements sit directly
 * under ROOT. Loader.Load wraps them in a POPUPS or NOTICES element so XmlSerializer can fill the
 * list properties. LoadPopupData downloads the XML, parses it and sorts popups by No before
 * passing them to a callback. Each Popup decides through Check whether it is in its date window
 * and meant for the current platform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace XmlClass
{
	[Serializable, XmlRoot("ROOT")]
	public class PopupData
	{
		[XmlArray("POPUPS"), XmlArrayItem("POPUP")]
		public List<Popup> listPopup
		{
			get;
			set;
		}

		public override string ToString()
		{
			// Formats the count, then one line per popup.
			string text = "Count:" + this.listPopup.Count + "\n";
			foreach (Popup current in this.listPopup)
			{
				text = text + current.ToString() + "\n";
			}
			return text;
		}
	}

	[Serializable, XmlRoot("ROOT")]
	public class NoticeData
	{
		[XmlArray("NOTICES"), XmlArrayItem("NOTICE")]
		public List<Popup> listNotice
		{
			get;
			set;
		}

		public override string ToString()
		{
			string text = "Count:" + this.listNotice.Count + "\n";
			foreach (Popup current in this.listNotice)
			{
				text = text + current.ToString() + "\n";
			}
			return text;
		}
	}

	[Serializable]
	public class Popup
	{
		private DateTime _Datestart;

		private DateTime _Dateend;

		[XmlElement("VERSION")]
		public string Version
		{
			get;
			set;
		}

		[XmlElement("FLAG")]
		public int Flag
		{
			get;
			set;
		}

		[XmlElement("INDEX")]
		public int Index
		{
			get;
			set;
		}

		[XmlElement("TYPE")]
		public int Type
		{
			get;
			set;
		}

		[XmlElement("NO")]
		public int No
		{
			get;
			set;
		}

		[XmlElement("DATESTART")]
		public string Datestart
		{
			get
			{
				return this._Datestart.ToString();
			}
			set
			{
				string text = value;
				// Expects at least 12 digits: a four-digit year, then two digits each for month,
				// day, hour and minute, with seconds set to 0. Shorter or non-numeric text throws.
				// The getter returns DateTime.ToString, not this input format.
				this._Datestart = new DateTime(int.Parse(text.Substring(0, 4)), int.Parse(text.Substring(4, 2)), int.Parse(text.Substring(6, 2)), int.Parse(text.Substring(8, 2)), int.Parse(text.Substring(10, 2)), 0);
			}
		}

		[XmlElement("DATEEND")]
		public string Dateend
		{
			get
			{
				return this._Dateend.ToString();
			}
			set
			{
				string text = value;
				this._Dateend = new DateTime(int.Parse(text.Substring(0, 4)), int.Parse(text.Substring(4, 2)), int.Parse(text.Substring(6, 2)), int.Parse(text.Substring(8, 2)), int.Parse(text.Substring(10, 2)), 0);
			}
		}

		[XmlElement("IMAGE")]
		public string Image
		{
			get;
			set;
		}

		[XmlElement("CONTENTS")]
		public string Contents
		{
			get;
			set;
		}

		[XmlElement("MESSAGE")]
		public string Message
		{
			get;
			set;
		}

		[XmlElement("LINK")]
		public string Link
		{
			get;
			set;
		}

		public static int CompareNo(Popup a, Popup b)
		{
			// Gives ascending order by No.
			return a.No - b.No;
		}

		public bool Check()
		{
			// Both bounds are exclusive and compared with local time. Outside the window the popup
			// never shows.
			if (this._Datestart < DateTime.Now && this._Dateend > DateTime.Now)
			{
				// Flag 0 hides the popup and flag 1 shows it everywhere. Flag 2 limits it to
				// Android and flag 3 to iPhone, both also allowing the Windows editor. Any other
				// flag shows it.
				switch (this.Flag)
				{
				case 0:
					return false;
				case 1:
					return true;
				case 2:
					if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
					{
						return true;
					}
					return false;
				case 3:
					if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						return true;
					}
					return false;
				default:
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			return string.Format("Version:{0}, Flag:{1}, Index:{2}, Type:{3}, Datestart:{4}, Dateend:{5}, Image:{6}, Message:{7}, Link:{8}", new object[]
			{
				this.Version,
				this.Flag,
				this.Index,
				this.Type,
				this.Datestart,
				this.Dateend,
				this.Image,
				this.Message,
				this.Link
			});
		}
	}

	public class Loader
	{
		public delegate void FunctionLoad(PopupData pd);

		public Loader()
		{
		}

		public static T Load<T>(string strXml)
		{
			string name = typeof(T).Name;
			if (name == "PopupData")
			{
				// Turns "<ROOT><POPUP>…</POPUP></ROOT>" into
				// "<ROOT><POPUPS><POPUP>…</POPUP></POPUPS></ROOT>". The string replace touches
				// only exact "<ROOT>" tags, so a ROOT with attributes is left unwrapped.
				strXml = strXml.Replace("<ROOT>", "<ROOT><POPUPS>");
				strXml = strXml.Replace("</ROOT>", "</POPUPS></ROOT>");
			}
			else if (name == "NoticeData")
			{
				strXml = strXml.Replace("<ROOT>", "<ROOT><NOTICES>");
				strXml = strXml.Replace("</ROOT>", "</NOTICES></ROOT>");
			}
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(strXml));
			return (T)((object)xmlSerializer.Deserialize(stream));
		}

		public static IEnumerator LoadPopupData(string url, Loader.FunctionLoad func)
		{
			WWW www = new WWW(url);
			yield return www;
			PopupData popupData = null;
			// Any parse or sort exception ends the coroutine quietly, so func is not called.
			try
			{
				popupData = Loader.Load<PopupData>(Encoding.UTF8.GetString(www.bytes));
				popupData.listPopup.Sort(new Comparison<Popup>(Popup.CompareNo));
			}
			catch (Exception)
			{
				yield break;
			}
			if (www != null)
			{
				www.Dispose();
			}
			if (func != null)
			{
				func(popupData);
			}
		}
	}
}
