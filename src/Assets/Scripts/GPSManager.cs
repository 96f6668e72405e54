/*
 * Obtains the device location once and turns it into a street address for the server. GpsStart
 * launches InitGPS, which waits for the location service and, on success, sends a message that
 * runs RetrieveGPSData. RetrieveGPSData stores the last fix in locationInfo, stops the service and
 * starts GetAddress. GetAddress sends the coordinates to a reverse-geocoding web service, parses
 * the XML reply and, when the status is OK, sends a sendPck_GpsUpdate packet and reports 1 through
 * sendGpsLoad. A startup timeout or failure reports 2 instead, and each problem is written to
 * debugMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Xml;

public class GPSManager : MonoBehaviour {
	private LocationInfo locationInfo;

	private static GPSManager GpsMgr;

	public string address = string.Empty;
	public string debugMessage = string.Empty;
	
	/// <summary>
	/// Resolves the manager lazily. It first searches the scene for an existing component, and only
	/// if none is found creates a new GameObject with one and passes it to Managers.DontDestory.
	/// </summary>
	public static GPSManager Instance {
		get {
			if( GpsMgr == null ) {
				GpsMgr = FindObjectOfType( typeof( GPSManager ) ) as GPSManager;
	        }
         
	        if( GpsMgr == null )
	        {
				GameObject obj	= new GameObject("GPSManager");
				GpsMgr		= obj.AddComponent( typeof( GPSManager ) ) as GPSManager;
				Managers.DontDestory(GpsMgr);
	        }
	        
	        return GpsMgr;
		}
	}
	
	/// <summary>
	/// Accepts a certificate only when the SSL policy check reported no errors.
	/// </summary>
	public static bool ValidateCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
		return sslPolicyErrors == SslPolicyErrors.None;
	}
	
	public void GpsStart() {
		Coroutine ExecRoutine = StartCoroutine(InitGPS() );
	}

	public IEnumerator InitGPS() {

		yield return 0;
		if (Input.location.isEnabledByUser)
		{
			Input.location.Start();
			// Polls once per second while the service is still initializing. After 20 waits the
			// loop exits with maxWait at 0, which the check below reports as a timeout.
			int maxWait = 20;
			while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0) {
				yield return new WaitForSeconds (1);
				maxWait--;
			}
			if (maxWait < 1) {
				debugMessage = "GPS Init TimeOut " + Input.location.status;
				Managers.Packet.sendGpsLoad(2);
				yield break;
			}
			if (Input.location.status == LocationServiceStatus.Failed) {
				debugMessage = "GPS Init Failed";
				Managers.Packet.sendGpsLoad(2);
			}
			else
			{
				// RetrieveGPSData is reached by message on this GameObject, and
				// DontRequireReceiver keeps a missing receiver from raising an error.
				SendMessage("RetrieveGPSData", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			debugMessage = "GPS not available";
		}
	}

	void RetrieveGPSData() {
		locationInfo = Input.location.lastData;
		
		debugMessage = "::" + locationInfo.latitude + ", " + locationInfo.longitude;
		
		// Stop the service if there is no need to query location updates continuously
		Input.location.Stop();
		
		StartCoroutine(GetAddress());
	}


	IEnumerator GetAddress(){
		string googleUrl = string.Format("http://maps.googleapis.com/maps/api/geocode/xml?latlng={0},{1}&sensor=true&language=ko", locationInfo.latitude, locationInfo.longitude);
		WWW webCall = new WWW(googleUrl);
		yield return webCall;
		
		string status = string.Empty;
		
		// The reply is read forward only, so status must be read before the result elements,
		// because ReadToFollowing never moves backwards.
		using (XmlReader reader = XmlReader.Create(new StringReader(webCall.text)))
		{
			reader.ReadToFollowing("GeocodeResponse");
			reader.ReadToFollowing("status");
			status = reader.ReadElementString();
			
			if(string.Compare(status, "OK", true) != 0)
			{  
				address = string.Empty;
				debugMessage = status;
			}
			else
			{
				reader.ReadToFollowing("result");
				reader.ReadToFollowing("formatted_address");
				address = reader.ReadElementString();
				
				// Only the third space-separated word (index 2) is sent as the address. For
				// example, "A B C D" sends "C".
				string[] aszAddresses = address.Split(' ');
				sendPck_GpsUpdate packet = new sendPck_GpsUpdate();
				packet.byNameLen = (byte)Managers.StrLength(Managers.FamilyData.szName);
				packet.szName = Managers.FamilyData.szName;
				packet.byUrlLen = (byte)Managers.StrLength(Managers.FamilyData.Url);
				packet.szUrl = Managers.FamilyData.Url;
				packet.byAddrLen = (byte)Managers.StrLength(aszAddresses[2]);
				packet.szAddr = aszAddresses[2];
				packet.fx = locationInfo.latitude;
				packet.fy = locationInfo.longitude;
				Managers.Packet.sendGpsUpdate(packet);
				Managers.Packet.sendGpsLoad(1);
			}
		}
	}
}
