/*
 * Connects to the session server and sends the first account packet. On Android and iPhone the
 * device ID identifies the account, and connecting waits until that ID is set. On other platforms
 * an IMGUI login window and a server list are drawn, and the typed ID becomes the device ID.
 * ServerConnect picks the host and port and passes LoginUser as the callback. LoginUser then sends
 * a code migration, social migration or plain account packet, depending on the migration flags.
 */
using System;
using System.Collections;
using UnityEngine;

public class SessionLogin : MonoBehaviour
{
    public static int gamever = 100000;
    public static string pcroomid = string.Empty;         
    public static byte sflag = 0;
    public static byte sergroup = 1;

    /// <summary>
    /// Characters rejected in the ID field; an edit that contains any of them is discarded.
    /// </summary>
    private static char[] except = { '`', '~', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_', '=', '+',
                                       '\\', '|', '[', '{', ']', '}', ';', ':', '\'', '"', ',', '<', '.', '>', '/', '?', '"', ';'};

    private string ID = string.Empty;
    private string Password = string.Empty;
    private UIServer uiServer = null;

    /// <summary>
    /// Polls once per frame until the device ID is set, then connects; started by Awake when the ID
    /// is still empty.
    /// </summary>
    IEnumerator CheckProfile()
    {
        while (Managers.FamilyData.szDeviceID == string.Empty)
        {
            yield return null;
        }
        ServerConnect();
    }

    /// <summary>
    /// Window ids follow the base: Login is 20001, Option 20002, Server 20003 and Loading 20004.
    /// </summary>
    public enum WindowID
    {
        BaseID = 20000,
        Login,
        Option,
        Server,
        Loading,
    }

    void Awake()
    {
        // Mobile builds skip the login UI: they connect immediately if the device ID is known,
        // otherwise CheckProfile waits for it.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Managers.FamilyData.szDeviceID == string.Empty)
            {
                StartCoroutine( "CheckProfile" );
            }
            else
            {
                ServerConnect ();
            }
        }
        else
        {
            ID = string.Empty;
            Password = string.Empty;

            // IME composition is turned off while the login window is up, and OnDestroy sets it
            // back to Auto.
            Input.imeCompositionMode = IMECompositionMode.Off;
            // uiServer is only created on this branch, so Rerect and OnGUI return early on mobile
            // before touching it.
            uiServer = new UIServer((int)WindowID.Server);
            uiServer.active = true;
        }
    }

    void OnDestroy()
    {
        Input.imeCompositionMode = IMECompositionMode.Auto;
    }

    public void Rerect()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return;

        uiServer.Rerect();
    }

    /// <summary>
    /// Draws the login window at a fixed 500 by 400 rect, then the server list window each GUI
    /// pass.
    /// </summary>
    void OnGUI()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return;

        Rate.ScaleGUI();
        GUI.skin = null;
        Rect Rc = GUI.Window((int)WindowID.Login, new Rect(390f, 160f, 500f, 400f), DrawLogin, "");        
        uiServer.Window();
    }

    void DrawLogin(int id)
    {
        GUI.skin.font = UICommon.fontBig;

        bool keyEnter = false;

        switch (id)
        {
            case (int)WindowID.Login:                                
                // Checked before the controls are drawn so the focus switch below can act on Enter
                // in the same event.
                if (Event.current.Equals(Event.KeyboardEvent("return")))
                {                    
                    keyEnter = true;
                }

                GUI.SetNextControlName("id");
                string iID = GUI.TextField(new Rect(30f, 100f, 440f, 74f), ID);
                if (GUI.changed)
                {
                    // With ID "ab", typing "!" gives "ab!", which contains a rejected character,
                    // so ID stays "ab".
                    if (iID.IndexOfAny(except) == -1)
                    {
                        ID = iID;
                    }
                }

                GUI.SetNextControlName("pw");
                // The password is only kept in this field; it gates the Enter path below, while
                // only ID is copied into the device ID.
                Password = GUI.PasswordField(new Rect(30f, 180f, 440f, 74f), Password, '*');

                // With an empty ID, ServerConnect returns straight away, so the click has no
                // effect.
                if (GUI.Button(new Rect(150f, 280f, 200f, 80f), "OK") )
                {
                    Managers.FamilyData.szDeviceID = ID;
                    
                    ServerConnect();
                }

                // Enter in the ID field moves focus to the password field; Enter in the password
                // field connects, but only when the password is not empty.
                switch (GUI.GetNameOfFocusedControl())
                {
                    case "id":
                        if (keyEnter)
                        {
                            if (ID != string.Empty )
                            {
                                GUI.FocusControl("pw");
                            }
                        }
                        break;

                    case "pw":
                        if (keyEnter)
                        {
                            if (Password != string.Empty )
                            {
                                Managers.FamilyData.szDeviceID = ID;
                                ServerConnect();
                            }
                        }
                        break;

                    // With nothing focused, focus goes to the first empty field, ID before
                    // password.
                    default:
                        if (ID == string.Empty )
                        {
                            GUI.FocusControl("id");
                        }
                        else if(Password == string.Empty )
                        {
                            GUI.FocusControl("pw");
                        }
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps Unity log types to the codes 1 to 5 in the order Log, Warning, Assert, Error,
    /// Exception, and any other value to 0.
    /// </summary>
    byte convertDebugType(LogType type)
    {
        switch (type)
        {
            case LogType.Log:           return 1;
            case LogType.Warning:       return 2;
            case LogType.Assert:        return 3;            
            case LogType.Error:         return 4;
            case LogType.Exception:     return 5;
            default:                    return 0;
        }        
    }

    /// <summary>
    /// Returns without connecting while the device ID is empty; otherwise it opens the connection
    /// with LoginUser as the callback.
    /// </summary>
    public static void ServerConnect()
    {
        if (Managers.FamilyData.szDeviceID == string.Empty)
            return;

        Managers.Audio.PushButtonSnd();

        // 해석하면 영상제 대기 이고. REVIEW 이니까 평가수검 서버임
        bool bReview = false;

        // The review setting is read from AssetBundleManager when it exists, otherwise from
        // NGLogin; bReview is true when it equals eMarketReview.telecom.
        if (AssetBundleManager.Instance == null)
        {
            bReview = NGLogin.iMarketReviewSrv == (int)eMarketReview.telecom;
        }
        else
        {
            bReview = AssetBundleManager.Instance.iMarketReviewSrv == (int)eMarketReview.telecom;
        }

        // A forced host and port from ConfigMgr override every platform branch below.
        if (ConfigMgr.bForcedServerLogin)
        {
            Managers.Packet.ServerConnect(ConfigMgr.szForcedSessionServIP, ConfigMgr.iForcedSessionServPort, 0, LoginUser);
            return;
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (bReview)
                {
                    Managers.Packet.ServerConnect("203.0.113.10", 15000, 0, LoginUser);
                }
                else
                {
                    // The int overload of Random.Range excludes its upper bound, so the port is
                    // one of 15000 to 15004.
                    Managers.Packet.ServerConnect("203.0.113.11", UnityEngine.Random.Range(15000, 15005), 0, LoginUser);
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (bReview)
                {
                    Managers.Packet.ServerConnect("203.0.113.10", 15000, 0, LoginUser);
                }
                else
                {
                    Managers.Packet.ServerConnect("203.0.113.11", UnityEngine.Random.Range(15000, 15005), 0, LoginUser);
                }
            }
            else
            {
                // Any platform other than iPhone and Android uses a single fixed host on port
                // 15000.
                Managers.Packet.ServerConnect("203.0.113.12", 15000, 0, LoginUser);
            }
            return;
        }
    }
   
 	/// <summary>
 	/// Each string is sent together with its length from Managers.StrLength, cast to short.
 	/// </summary>
 	public static void LoginUser()
    {
        // Code migration takes priority over social migration; when neither flag is set the device
        // ID is sent as the account.
        if(KakaoManager.Instance.bIsMigrateCode == true)
        {
            sendPck_MigrateCheck pck = new sendPck_MigrateCheck();
            pck.sAccountlen = (short)Managers.StrLength(NGLogin.szID);
            pck.szAccount = NGLogin.szID;
            pck.sCodelen = (short)Managers.StrLength(NGLogin.szCode);
            pck.szCode = NGLogin.szCode;
            pck.sNewUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
            pck.szNewUUID = Managers.FamilyData.szDeviceID;

            Managers.Packet.SendMigrateCheck(pck);
        }
        else if(KakaoManager.Instance.bIsMigrateSocial == true)
        {
            // The social account is bound to the current device ID.
            sendPck_MigrateProcessBind pck = new sendPck_MigrateProcessBind();
            pck.sAccountlen = (short)Managers.StrLength(KakaoManager.Instance.szSocialID);
            pck.szAccount = KakaoManager.Instance.szSocialID;
            pck.sNewUUIDlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
            pck.szNewUUID = Managers.FamilyData.szDeviceID;

            Managers.Packet.SendMigrateProcessBind(pck);
        }
        else
        {
            sendPck_MigrateOrig pck = new sendPck_MigrateOrig();            
            pck.sAccountlen = (short)Managers.StrLength(Managers.FamilyData.szDeviceID);
            pck.szAccount = Managers.FamilyData.szDeviceID;
            Managers.Packet.SendMigrateOrig(pck);
        }
        
        // Only the code flag is reset here; bIsMigrateSocial keeps its value.
        KakaoManager.Instance.bIsMigrateCode = false;
    }    
}
