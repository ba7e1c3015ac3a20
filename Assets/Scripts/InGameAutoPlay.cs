/*
 * Lets the local player switch between manual play and auto play, and has the master client act
 * for players who are not playing by hand. ToggleAutoPlay flips the local player's status and
 * broadcasts it through MyPUN, allGetSetAutoPlay applies a received status to the shared player
 * list, and changeAutoButtonImage picks the button sprite from the local status. Each frame,
 * Update reads the turn and stage from GameMainScrip. For auto play, ai, reconnect, disconnect or
 * leave players it makes that stage's choice. In most stages it first moves the stage to eventing,
 * which stops the same choice from starting again on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameAutoPlay : MonoBehaviour
{
	/// <summary>
	/// Set in Start; other scripts reach this component through it.
	/// </summary>
	public static InGameAutoPlay myInstant;
	public Image autoBtn;

	public Sprite autoSprite;
	/// <summary>
	/// The sprite the button had at Start, shown again when auto play is off.
	/// </summary>
	Sprite normSprite;

	/// <summary>
	/// The game's turn index, copied each Update; stays -1 until a game exists.
	/// </summary>
	int nowPlayerTurn = -1;

	void Start()
	{
		myInstant = this;

		// Taken before any swap, so it holds the button's normal image.
		normSprite = autoBtn.sprite;
	}

	/// <summary>
	/// Switches only between play and autoPlay; any other status stays as it is, and false is then
	/// broadcast.
	/// </summary>
	public void ToggleAutoPlay()
	{
		bool autoPlayBool = false;

		if (GameMainScrip.myInstant.iamPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay)
		{
			GameMainScrip.myInstant.iamPlayer.playerStatus = PlayerClass.PlayerStatus.play;
			autoPlayBool = false;
		}
		else if (GameMainScrip.myInstant.iamPlayer.playerStatus == PlayerClass.PlayerStatus.play)
		{
			GameMainScrip.myInstant.iamPlayer.playerStatus = PlayerClass.PlayerStatus.autoPlay;
			autoPlayBool = true;
		}

		InGamePlayerList.myInstant.UpdateConnectStatus();

		Debug.Log("send auto 2");
		// Every client applies this through allGetSetAutoPlay, so all copies of this player's
		// status agree.
		MyPUN.myInstant.sendAutoPlayToAllPlayer(GameMainScrip.myInstant.iamPlayer.playerID, autoPlayBool);
	}
	/// <summary>
	/// Only autoPlay and play change the sprite; for any other status the current image stays.
	/// </summary>
	public void changeAutoButtonImage()
	{
		if (GameMainScrip.myInstant.iamPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay)
		{
			autoBtn.sprite = autoSprite;
		}
		else if (GameMainScrip.myInstant.iamPlayer.playerStatus == PlayerClass.PlayerStatus.play)
		{
			autoBtn.sprite = normSprite;
		}
	}
	public void allGetSetAutoPlay(string sendPlayerID, bool autoPlayBool)
	{
		// Finds the sender's entry in the shared list by ID, so the status lands on the right seat
		// whatever its index.
		int playerIndex = GameMainScrip.myInstant.thisGame.playerList.FindIndex(d => d.playerID.Equals(sendPlayerID));

		if (autoPlayBool)
		{
			GameMainScrip.myInstant.thisGame.playerList[playerIndex].playerStatus = PlayerClass.PlayerStatus.autoPlay;
		}
		else
		{
			GameMainScrip.myInstant.thisGame.playerList[playerIndex].playerStatus = PlayerClass.PlayerStatus.play;
		}

		InGamePlayerList.myInstant.UpdateConnectStatus();
	}

	void Update()
	{
		if (GameMainScrip.myInstant.thisGame != null)
		{
			nowPlayerTurn = GameMainScrip.myInstant.thisGame.nowPlayerTurn;

			// Keeps the list lookup in range; with 4 players only turns 0 to 3 pass.
			if (nowPlayerTurn < GameMainScrip.myInstant.thisGame.playerList.Count && nowPlayerTurn >= 0)
			{

				PlayerClass nowPlayingPlayer = GameMainScrip.myInstant.thisGame.playerList[GameMainScrip.myInstant.thisGame.nowPlayerTurn];

				// In tutorial mode the local player's own turn is not automated, except for
				// picking the first card.
				if (nowPlayingPlayer == GameMainScrip.myInstant.iamPlayer && 
					GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial && GameMainScrip.myInstant.thisGame.gameStage != MainGameClass.GameStage.waitForSelectFirstCard)
				{
					return;
				}

				if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectFirstCard)
				{
					// Turns off local input when the local player is on auto play and it is their
					// turn, so they cannot act while the choice is made for them.
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					// Choices are made only on the master client.
					if (PhotonNetwork.player.IsMasterClient)
					{
						// Every seat picks a first card, so all players are looped over, not just
						// the current one; this needs playerList to hold at least maxPlayer
						// entries.
						for (int i = 0; i < GameMainScrip.myInstant.thisGame.maxPlayer; i++)
						{
							PlayerClass loopPlayer = GameMainScrip.myInstant.thisGame.playerList[i];

							if (loopPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || loopPlayer.playerStatus == PlayerClass.PlayerStatus.ai
								|| loopPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || loopPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || loopPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
							{
								// ready marks the player as handled, so later frames in this stage
								// skip them.
								if (!loopPlayer.ready)
								{

									loopPlayer.ready = true;

									// The int overload of Random.Range leaves out the upper bound;
									// with 3 shown cards the index is 0, 1 or 2.
									int chooseCardIndex = Random.Range(0, GameUiController.myInstant.nowShowCardIdListInt.Count);

									GameUiController.myInstant.masterGetSelectFirstCard(chooseCardIndex, loopPlayer.playerID);
								}
							}
						}
					}
				}
				else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForRolldice)
				{
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					if (PhotonNetwork.player.IsMasterClient)
					{
						if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.ai
							|| nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
						{

							nowPlayingPlayer.ready = true;

							Debug.Log("send from 1 = " + GameMainScrip.myInstant.thisGame.gameStage);
							// Leaving waitForRolldice keeps this branch from rolling again on the
							// next frame while the roll plays out.
							GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;


							// Rolls for the current turn's player, not for the local player.
							DiceControlGauge.myInstant.autoRollFor(GameMainScrip.myInstant.thisGame.nowPlayerTurn);
						}
					}
				}
				else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectLuckyDraw)
				{
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					if (PhotonNetwork.player.IsMasterClient)
					{
						if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.ai
							|| nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
						{

							GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;

							// Same range as the first-card pick: 0 up to Count minus 1.
							int chooseCardIndex = Random.Range(0, GameUiController.myInstant.nowShowCardIdListInt.Count);

							// The pick goes out to all players rather than being applied here, so
							// every client shows the same card.
							MyPUN.myInstant.sendSelectCardLuckyDrawToAllPlayer(chooseCardIndex);
						}
					}
				}
				else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestDraw)
				{
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					if (PhotonNetwork.player.IsMasterClient)
					{
						if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.ai
							|| nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
						{

							// The stage changes before SelectCardAI runs, so a later frame cannot
							// start a second pick.
							GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;

							InGameChestDraw.myInstant.SelectCardAI();
						}
					}
				}
				else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestChoose)
				{
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					if (PhotonNetwork.player.IsMasterClient)
					{
						// This branch does not change gameStage, so ConfirmCard is called every
						// frame until something else moves the stage on.
						if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.ai
							|| nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
						{

							InGameChestDraw.myInstant.ConfirmCard();
						}
					}
				}
				else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectSupply)
				{
					if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay && GameMainScrip.myInstant.iamPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn)
					{
						GameUiController.myInstant.canActionBool = false;
					}

					if (PhotonNetwork.player.IsMasterClient)
					{
						if (nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.autoPlay || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.ai
							|| nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.reconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.disconnect || nowPlayingPlayer.playerStatus == PlayerClass.PlayerStatus.leave)
						{
							// As with the dice roll, the player is marked ready and the stage is
							// moved to eventing before the supply pick, so it runs once.
							nowPlayingPlayer.ready = true;

							GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;

							InGameSupplyDrop.myInstant.SelectCardAI();
						}
					}
				}
			}
		}
	}
}
