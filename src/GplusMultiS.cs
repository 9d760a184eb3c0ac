/*
 * Wraps Google Play Games real-time multiplayer behind a singleton that starts quick matchmaking
 * with itself as the listener. It receives the room callbacks, logs each through LogS and passes
 * room success, failure and departures on to MultiS. Outgoing strings are UTF-8 encoded and sent
 * to every participant. Incoming payloads are routed by their first byte: 'B' writes into
 * GlobalVarS.busesPemain and 'M' calls MultiS.MoveBus. Each payload carries two comma-separated
 * numbers after that prefix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class GplusMultiS: RealTimeMultiplayerListener
{
	private static GplusMultiS _instance = null;
	
	/// <summary>
	/// Created on first access, so every caller and the matchmaking callbacks share one listener
	/// object.
	/// </summary>
	public static GplusMultiS Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GplusMultiS();
			}
			
			return _instance;
		}
	}


	List<Participant> pemain;
	/// <summary>
	/// Passed to CreateQuickGame, so a room holds the local player plus one to three opponents.
	/// </summary>
	private uint gameVariation = 0;
	private uint minimumOpponents= 1;
	private uint maximumOpponents = 3;

	public Participant GetSelf(){
		return PlayGamesPlatform.Instance.RealTime.GetSelf ();
	}

	public List<Participant> getAllPlayers(){
		return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ();
	}

	public string getMyParticipantID(){
		return PlayGamesPlatform.Instance.RealTime.GetSelf ().ParticipantId;
	}


	public void StartMatchMaking()
	{
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minimumOpponents, maximumOpponents, gameVariation, this);
	}

	public void OnParticipantLeft(Participant partisipan)
	{
		ShowMPStatus (partisipan.ParticipantId + " has left");
	}

	private void ShowMPStatus(string message)
	{
		LogS.instance.displayLog (message);
	}

	public void OnRoomConnected (bool success) 
	{
		if(success)
		{
			ShowMPStatus("We are connected to the room! I would probably start our game now.");
			MultiS.instance.init();
			
		}
		else
		{
			ShowMPStatus("Uh-oh. Encountered some error connecting to the room.");
			MultiS.instance.backToMenu();
		}
	}

	public void OnRoomSetupProgress (float percent)
	{
		ShowMPStatus("We are " + percent + "% done with setup");
	}

	/// <summary>
	/// Leaves the room and returns to the menu without waiting for OnLeftRoom, which later also
	/// calls into MultiS.
	/// </summary>
	public void LeftRoom()
	{
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		MultiS.instance.backToMenu ();


	}

	public void OnLeftRoom()
	{
		MultiS.instance.LeftGameError ();
		ShowMPStatus("We have left the room. We should probably perform some clean-up tasks.");
	}

	public void OnPeersConnected(string[] participantIds)
	{
		foreach(string participantID in participantIds)
		{
			ShowMPStatus("Player " + participantID + " baru joined.");
		}

	}

	public void OnPeersDisconnected(string[] participantIds)
	{
		foreach(string participantID in participantIds)
		{	
			ShowMPStatus("Player " + participantID + " sudah lefted.");
			// Each disconnected peer's bus plays its effect; the bus stays.
			MultiS.instance.DestroyBus(participantID);
		}
	}

	public void BroadCastBusPemain(string message){
		byte[] mass = System.Text.Encoding.UTF8.GetBytes(message);
		// Reliable send, used for bus values.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, mass);
	}

	public void BroadCastPosPemain(string message){
		byte[] mass = System.Text.Encoding.UTF8.GetBytes(message);
		// Unreliable send, so position messages may be dropped or arrive out of order.
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, mass);
	}
	
	public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data)
	{
		ShowMPStatus("We have received some gameplay messages from participant ID:" + senderId);

		// Guards the data[0] reads below, which would throw on an empty array.
		if (data == null || data.Length == 0)
		{
			return;
		}

		string receivedData = System.Text.Encoding.UTF8.GetString(data);
		ShowMPStatus ("\n" + receivedData);
		string[] tokens;

		// The prefix is ASCII, so its first UTF-8 byte equals the char; any other prefix is
		// ignored.
		if (data[0] == 'B'){

			// Strips the prefix, e.g. "B2,5" becomes "2,5", giving tokens "2" and "5" and
			// busesPemain[2] = 5.
			receivedData = receivedData.Substring(1,receivedData.Length -1);
			ShowMPStatus ("\n" + receivedData);
			tokens = receivedData.Split (',');
			int busIndex;
			int busValue;
			// Rejects short, non-numeric or negative-index messages; tokens after the second are
			// ignored.
			if (tokens.Length < 2 || !int.TryParse(tokens[0], out busIndex) || !int.TryParse(tokens[1], out busValue) || busIndex < 0)
			{
				return;
			}
			// An index past the end is caught here and logged rather than thrown.
			try
			{
				GlobalVarS.busesPemain[busIndex] = busValue;
			}
			catch (IndexOutOfRangeException)
			{
				ShowMPStatus ("Ignored bus message with invalid index " + busIndex);
			}
			catch (ArgumentOutOfRangeException)
			{
				ShowMPStatus ("Ignored bus message with invalid index " + busIndex);
			}
			}
		else if (data[0] == 'M'){
			
			// E.g. "M1,3.5" becomes MoveBus(1, 3.5).
			receivedData = receivedData.Substring(1,receivedData.Length -1);
			ShowMPStatus ("\n" + receivedData);
			tokens = receivedData.Split (',');
			int moveIndex;
			float movePos;
			if (tokens.Length < 2 || !int.TryParse(tokens[0], out moveIndex) || !float.TryParse(tokens[1], out movePos) || moveIndex < 0)
			{
				return;
			}
			// Index exceptions thrown inside MoveBus are caught and logged the same way.
			try
			{
				MultiS.instance.MoveBus(moveIndex, movePos);
			}
			catch (IndexOutOfRangeException)
			{
				ShowMPStatus ("Ignored move message with invalid index " + moveIndex);
			}
			catch (ArgumentOutOfRangeException)
			{
				ShowMPStatus ("Ignored move message with invalid index " + moveIndex);
			}
		}
	}
	
}
