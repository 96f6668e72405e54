// Stand-in for Prime31's EtceteraAndroid (Android dialogs and gallery): keeps the progress dialog's state and the images saved.
using System.Collections.Generic;
using System.IO;

public static class EtceteraAndroid
{
	public static bool progressDialogShown { get; private set; }
	public static string progressDialogTitle { get; private set; }
	public static string progressDialogMessage { get; private set; }
	public static readonly List<string> savedImages = new List<string>();

	public static void showProgressDialog(string title, string message)
	{
		progressDialogShown = true;
		progressDialogTitle = title;
		progressDialogMessage = message;
	}

	public static void hideProgressDialog() { progressDialogShown = false; }

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto))
			return false;
		savedImages.Add(pathToPhoto);
		return true;
	}
}
