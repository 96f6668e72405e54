/*
 * Keeps two client sockets as a Unity singleton component: index 0 for the session server and
 * index 1 for the game server. ServerConnect records which one is active in ServerType, and
 * SendPacket builds a sendPacket that SendPck writes to that active socket. Once ConnectCheck is
 * set, Update counts down a 5-second timer for a game-type connection. Between checks it shows a
 * waiting image while RequestPck has pending responses, and a failed check shows the exit window.
 * FixedUpdate calls PacketParser each physics step, and OnDestroy shuts down whichever sockets
 * exist.
 */
using System;
using UnityEngine;
using System.Net.Sockets;

public partial class PacketHandler : MonoBehaviour
{
	public const int SESSION = 0;
	public const int GAME = 1;

	private const float CHECKTIME = 5f;
	public int ServerType;
	[NonSerialized]
	private string strErrorMsg = string.Empty;
	private float ErrDspTime;
	public int nPort_SS;
	public int iGameServerVersion;
	private int reSendRewardList;
	private bool bApplicationQuit;

	/// <summary>
	/// Index 0 is the session socket and index 1 the game socket. Entries stay null until
	/// ConnetServer creates them.
	/// </summary>
	private APISocket[] socket = new APISocket[2];
	public static bool pauseParser;

	private float fSocketCheckTime;
	private bool bCheckSessionEnable;
	private bool bCheckGameEnable;
	public static bool ConnectCheck;
	private int nTokenCheckCount;
	public string szIP_SS = string.Empty;
	public string szGameServerIPPost = string.Empty;
	private string szPresentAccount = string.Empty;
	private PacketHandler.FunctionMeetMonster funcMeetMonster;
	private sendPck_TalkManConnection pckTalkManData;
	private sendPck_Diet pckDietdata;
	private sendPck_PocketMoney pckPocketMoneydata;
	private sendPck_Preaching pckPreachingdata;
	private sendPacket savepck;
	private sendPck_PurchaseData IOSPurchaseData;

	public PacketHandler()
	{
	}

	
	private static PacketHandler _packet = null;
	public static PacketHandler Instance {
		get {return _packet;}
	}

	private void Awake()
	{
		// Instance stays null until this Awake runs, and a later instance replaces the stored one.
		PacketHandler._packet = this;
	}
	
	public void SocketRelese ()
	{
		this.socket [0].Close ();
		this.socket [1].Close ();
	}
	
	private void FixedUpdate()
	{
		this.PacketParser();
	}
	
	private void Start()
	{
		CEncrypt.ASEInitKey();
	}

	private void CheckSocketConnect()
	{
		// Session-type connections are never polled here, so only ServerType 1 reaches the timed
		// check.
		if (this.ServerType == 0)
		{
			return;
		}
		if (this.bApplicationQuit || !PacketHandler.ConnectCheck)
		{
			return;
		}
		// The timer drops by each frame's deltaTime. Once it reaches 0 or below, the next frame
		// resets it to 5 and tests the socket.
		if (this.fSocketCheckTime > 0f)
		{
			this.fSocketCheckTime -= Time.deltaTime;
			if (UIManager.Inst.ngConnect != null)
			{
				UIManager.Inst.ngConnect.ShowWaittingImg(!RequestPck.IsResponsePckEmpty());
			}
		}
		else
		{
			this.fSocketCheckTime = 5f;
			if (!this.ConnectedSocket())
			{
				UIManager.Inst.ngConnect.ShowExitWindow(true);
			}
		}
	}
	
	private void Update()
	{
		this.CheckSocketConnect();
	}
	
	public void ServerConnect(string szIP, int port, int serverType, APISocket.FunctionConnect funConnect)
	{
		this.ServerType = serverType;
		// For a game connection both check flags end up false, so ConnectedSocket reports true
		// until bCheckGameEnable is set elsewhere.
		this.bCheckSessionEnable = (serverType == 0);
		this.bCheckGameEnable = false;
		PacketHandler.ConnectCheck = true;
		this.fSocketCheckTime = 5f;
		if (serverType == 1)
		{
			// The session socket is dropped before the game socket opens.
			this.DisConnectSocket(0, "Session");
			this.ConnetServer(szIP, port, 1, funConnect);
			this.szGameServerIPPost = string.Format("GameServerConnect " + szIP + " Port: " + port, new object[0]);
		}
		else if (serverType == 0)
		{
			this.ConnetServer(szIP, port, 0, funConnect);
		}
		RequestPck.ResponsePckClear();
	}

	public bool ConnectedSocket()
	{
		// Returns true when the matching check flag is off, the socket is null, or ServerType is
		// neither 0 nor 1. The socket itself is asked only when its check is enabled and it
		// exists.
		if (this.ServerType == 0)
		{
			if (!this.bCheckSessionEnable)
			{
				return true;
			}
			if (this.socket[0]!=null)
			{
				return this.socket[0].Connected();
			}
		}
		else if (this.ServerType == 1)
		{
			if (!this.bCheckGameEnable)
			{
				return true;
			}
			if (this.socket[1]!=null)
			{
				return this.socket[1].Connected();
			}
		}
		return true;
	}

	public void DisConnectSocket(int type, string szTypeName)
	{
		if (this.socket[type] == null)
		{
			return;
		}
		APISocket.FunctionDisConnect callBack = null;
		// An unrecognised name returns without disconnecting. If the socket is already
		// disconnected, the callback runs at once, so "Overlap" still triggers the reconnect.
		switch (szTypeName)
		{
		case "Session":
			callBack = new APISocket.FunctionDisConnect(this.funcSessionDisConnect);
			break;
		case "Game":
			callBack = new APISocket.FunctionDisConnect(this.funcGameDisConnect);
			break;
		case "Overlap":
			callBack = new APISocket.FunctionDisConnect(this.funcOverlap);
			break;
		default:
			return;
		}
		if (this.socket[type].Connected())
		{
			this.socket[type].DisConnect(callBack);
		}
		else if (callBack != null)
		{
			callBack();
		}
	}

	private void funcSessionDisConnect()
	{
	}

	private void funcGameDisConnect()
	{
	}

	private void funcOverlap()
	{
		// Opens a game-type connection to the stored session address and port, with
		// sendCharacterVersion as the connect callback.
		this.ServerConnect(Managers.Packet.szIP_SS, Managers.Packet.nPort_SS, 1, new APISocket.FunctionConnect(this.sendCharacterVersion));
	}
	public void DisConnectAll()
	{
		this.DisConnectSocket(0, "Session");
		this.DisConnectSocket(1, "Game");
	}
	public void ParserOverlapLogin(revPacket packet)
	{
		this.DisConnectSocket(1, "Overlap");
	}

	public bool SokectNULL(int type)
	{
		return this.socket[type] == null;
	}

	private void ConnetServer(string szIP, int port, int type, APISocket.FunctionConnect funConnect)
	{
		// The socket at this index is replaced by a new APISocket, and its connect callback is set
		// before CreateAndConnect.
		this.socket[type] = new APISocket();
		this.socket[type].funConnect = funConnect;
		bool flag = this.socket[type].CreateAndConnect(szIP, port);
	}

	public void SendPck(byte[] data)
	{
		// Data is dropped when the active socket has not been created.
		if (this.socket[this.ServerType] == null)
		{
			return;
		}
		this.socket[this.ServerType].Send(data);
	}

	public void SendPacket(string szDebugMsg, byte packetID)
	{
		this.SendPacket(szDebugMsg, packetID, 0, null);
	}

	public void SendPacket(string szDebugMsg, byte packetID, byte pakcetSubID)
	{
		this.SendPacket(szDebugMsg, packetID, pakcetSubID, null);
	}

	public void SendPacket(string szDebugMsg, byte packetID, byte pakcetSubID, object data)
	{
		sendPacket sendPacket;
		// A sub-ID of 0 is treated as having no sub-ID, so the two-argument overload and an
		// explicit 0 build the same packet.
		if (pakcetSubID == 0)
		{
			sendPacket = new sendPacket(packetID);
		}
		else
		{
			sendPacket = new sendPacket(packetID, pakcetSubID);
		}
		if (data != null)
		{
			sendPacket.makeSendPacket(data);
		}
		this.SendPck(sendPacket.Data);
	}

	private void OnDestroy()
	{
		// Only sockets that were created are shut down.
		if (this.socket[0] != null)
		{
			this.socket[0].ShutDown();
		}
		if (this.socket[1] != null)
		{
			this.socket[1].ShutDown();
		}
	}

	
}
