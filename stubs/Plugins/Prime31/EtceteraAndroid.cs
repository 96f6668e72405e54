// Stand-in for Prime31's EtceteraAndroid (Android dialogs and gallery): the progress dialog draws nothing; saving to the gallery needs the photo.
using System.IO;

public static class EtceteraAndroid
{
	public static void showProgressDialog(string title, string message) {}

	public static void hideProgressDialog() {}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		return File.Exists(pathToPhoto);
	}
}
