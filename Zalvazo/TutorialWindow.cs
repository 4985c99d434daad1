/*
 * Drives the tutorial overlay. ShowTutorial activates the window, shows one of two characters
 * (narrator at index 0, antagonist at index 1) with a randomly chosen line, and sets up the
 * fullscreen collider and the pointing hand according to the sequence's tutorial type. Character
 * entry and exit play NGUI tweens whose finish callbacks, OnCharacterEnter and OnCharacterExit,
 * clear the animation flags. As a result, OnTapToContinue is ignored until the entry tween ends,
 * and the window anchor is hidden only after an exit that HideTutorial started. The hand prefab is
 * loaded once into a static cache shared by all instances, and each window instantiates its own
 * hand. The hand either loops a gesture at a fixed offset or ping-pongs a pointing clip next to a
 * registered UI element.
 */
using System;
using UnityEngine;

/// <summary>
/// Window component that handles showing tutorial character and text and allows the player to
/// task actions in order to advance the tutorial.
/// </summary>
public class TutorialWindow : MonoBehaviour
{
	public GameObject TutorialWindowAnchor;
	public GameObject ColliderBackground;
	public GameObject ArrowObjectParent;
	public string ArrowObjectPrefabPath;
	public GameObject RaidButton;
	public UILabel RaidButtonLabel;
	public GameObject ReleaseTheChickenEffect;
	/// <summary>
	/// The four per-character arrays are indexed directly with 0 and 1, so each must hold at least
	/// two entries.
	/// </summary>
	public GameObject[] CharacterWindows;						// narrator, antagonist
	public GameObject[] CharacterImageAnchors;					// narrator, antagonist
	public GameObject[] CharacterTextObjects;					// narrator, antagonist
	public UILabel[] CharacterLabels;							// narrator, antagonist
	/// <summary>
	/// NarratorImages and AntagonistImages need at least as many entries as their image enums have
	/// values, because ShowCharacter loops to the m_numImages count, not to the array length.
	/// </summary>
	public UIWidget[] NarratorImages;							// narrator
	public UIWidget[] AntagonistImages;							// antagonist

	// Arrow offsets use for pinch, swipe and breathing fire on the mini dragon.
	public Vector3 ArrowZoomOffset = Vector3.zero;
	public Vector3 ArrowSwipeOffset = Vector3.zero;
	public Vector3 ArrowDragonsBreathOffset = Vector3.zero;

	/// <summary>
	/// Static hook raised each time ShowTutorial turns on the fullscreen collider. It is shared by
	/// all windows and null-checked before each call.
	/// </summary>
	public static Action FullscreenColliderEnabled;

	private const uint c_NARRATOR = 0;							// TutorialCharacterUsed.NARRATOR
	private const uint c_ANTAGONIST = 1;						// TutorialCharacterUsed.ANTAGONIST
	private const uint c_NUM_CHARACTERS = 2;
	/// <summary>
	/// True from the start of an entry tween until its OnCharacterEnter callback runs.
	/// OnTapToContinue ignores taps while it is set.
	/// </summary>
	private bool m_isAnimatingIn;
	/// <summary>
	/// Per-character flag set when an exit tween starts. OnCharacterExit clears it, and so does a
	/// re-entry in ShowCharacter.
	/// </summary>
	private bool[] m_isAnimatingOut = new bool[c_NUM_CHARACTERS];
	/// <summary>
	/// Whether the next exit callback also hides TutorialWindowAnchor. HideCharacter sets it, and
	/// it is reset after every exit callback.
	/// </summary>
	private bool m_closeOnExit;
	/// <summary>
	/// Number of image enum values per character, filled in Awake and used as the loop bound when
	/// choosing the visible image.
	/// </summary>
	private int[] m_numImages = new int[(int)c_NUM_CHARACTERS] { 0, 0 };
	/// <summary>
	/// Static, so every window shares one generator. It picks which of a sequence's string IDs is
	/// shown.
	/// </summary>
	private static System.Random m_rand = new System.Random();
	/// <summary>
	/// UI element the hand points at. ShowTutorial keeps it only for tap-element tutorial types.
	/// </summary>
	private GameObject m_tapUIObject;

	// Hand tutorial related:
	private GameObject m_arrowObject;
	public GameObject ArrowObject
	{
		get { return m_arrowObject; }
	}
	/// <summary>
	/// Static cache of the hand prefab, shared by every instance. Each window still instantiates
	/// its own copy in LoadArrowObject.
	/// </summary>
	private static GameObject m_arrowObjectPrefab;
	public GameObject HandPrefab
	{
		get { return m_arrowObjectPrefab; }
	}

	private UIButtonMessage m_colliderButtonMessage;
	/// <summary>
	/// Animation found in the hand instance's children. LoadArrowObject reports failure when none
	/// is found.
	/// </summary>
	private Animation m_handAnim;
	private enum HandAnimation
	{
		swipe,
		tap,
		zoom,
		dragonsBreath
	};

	private void Awake()
	{
		// ColliderBackground must carry a UIButtonMessage. ShowTutorial enables or disables it to
		// decide whether taps on the fullscreen collider send their message.
		m_colliderButtonMessage = ColliderBackground.GetComponent<UIButtonMessage>();
		RaidButtonLabel.text = StringTables.Tutorial.GetValue("VISIT");
		RaidButton.SetActive(false);

		// get enums that hold all the num character images.
		Array a = Enum.GetValues(typeof(WhichNarratorImage));
		// Enum.GetValues returns a one-dimensional array, so GetLength(0) is the number of
		// declared values; an enum with four values yields 4.
		m_numImages[c_NARRATOR] = a.GetLength(0);	// TutorialCharacterUsed.NARRATOR

		a = Enum.GetValues(typeof(WhichAntagonistImage));
		m_numImages[c_ANTAGONIST] = a.GetLength(0);   // TutorialCharacterUsed.ANTAGONIST
	}

	//-------------------------------------------------------------------------
	public void OnTapToContinue()
	{
		// we don't want continue taps during animation
		if (m_isAnimatingIn)
			return;

		// get next state.
		TutorialController.Instance.EndCurrentTutorialSequence(TutorialController.EndTutorialSequenceType.NORMAL);
	}

	//-------------------------------------------------------------------------
	public void OnCharacterEnter()
	{
		// Finish callback of the entry TweenPosition, set in ShowCharacter. It re-enables
		// tap-to-continue.
		m_isAnimatingIn = false;
	}

	//-------------------------------------------------------------------------
	public void OnCharacterExit()
	{
		// Cleans up only the first character found mid-exit. Because of the break, one exit
		// callback resolves one character.
		for (uint i=0; i<c_NUM_CHARACTERS; i++)
		{
			if(m_isAnimatingOut[i])
			{
				CharacterTextObjects[i].SetActive(false);
				CharacterImageAnchors[i].SetActive(false);
				CharacterWindows[i].SetActive(false);
				m_isAnimatingOut[i] = false;

				break;
			}
		}

		// The whole window closes only when the exit was started through HideTutorial.
		// HideCharacters and ShowCharacter pass false.
		if(m_closeOnExit)
		{
			TutorialWindowAnchor.SetActive(false);
		}

		m_closeOnExit = false;
	}

	//-------------------------------------------------------------------------
	void OnRaidButtonClicked()
	{
		TutorialController.StartTutorialRaid("ftue_raid_01", RaidType.RAID_ATTACK, true);
	}

	/**
	 * Shows the tutorial window with the characters and their dialogue.
	 *
	 * @param tutorialSequence - the tutorial sequence that this window should show dialogue and
	 * characters for.
	 */
	public void ShowTutorial(TutorialData.TutorialSequence tutorialSequence, GameObject tapUIObject = null)
	{
		// Stored before the switch because ShowAndPositionArrow reads it.
		m_tapUIObject = tapUIObject;
		TutorialWindowAnchor.SetActive(true);

		// show characters.
		if (tutorialSequence.stringIDs != null	&& tutorialSequence.stringIDs.Length > 0)
		{
			// Random.Next(n) returns 0 to n-1, so with three string IDs one of indexes 0, 1 or 2
			// is shown. The character and image come straight from the sequence.
			ShowCharacter(tutorialSequence.whichCharacter, tutorialSequence.whichImage, tutorialSequence.stringIDs[m_rand.Next(tutorialSequence.stringIDs.Length)]);
		}
		else
		{
			// With no text, both visible characters tween out, but the window stays open.
			HideCharacters();
		}

		if (ReleaseTheChickenEffect != null)
		{
			// The effect is on only for ReleaseTheChicken sequences and is turned off for every
			// other type.
			ReleaseTheChickenEffect.SetActive(tutorialSequence.tutorialType == TutorialType.ReleaseTheChicken);
		}

		// NEW RULE:
		// fullscreen collider set should happen in ONE PLACE! here 8(
		ColliderBackground.GetComponent<UISlicedSprite>().enabled = false;

		// show appropriate controls.
		switch (tutorialSequence.tutorialType)
		{
			// Tap-anywhere types turn on the fullscreen collider with its button message enabled,
			// so a tap anywhere sends the message, and hide the hand.
			case TutorialType.TapAnywhereToContinue:// same as NONE, but board should be hidden and layout should cover the whole screen.
			case TutorialType.Hint:
			case TutorialType.DailyRaidHint:
			case TutorialType.FirstBuildingHint:
			case TutorialType.HintFormConfirmation:
			case TutorialType.TournamentStartHint:
			case TutorialType.LeagueHint:
			case TutorialType.ConsumedBuildingHint:
			case TutorialType.TournamentClosedHint:
				ColliderBackground.SetActive(true);
				m_colliderButtonMessage.enabled = true;
				if (FullscreenColliderEnabled != null)
				{
					FullscreenColliderEnabled();
				}
				HideArrow();
				break;

			// Tap-element types turn the collider off so the underlying UI receives the tap. The
			// hand is then pointed at m_tapUIObject.
			case TutorialType.TapUIElementToContinue:
			case TutorialType.AccelerateDig:
			case TutorialType.QueueUpToArmySize:
			case TutorialType.WaitForEmptyCreatureQueue:
			case TutorialType.TapBuildingPopupToContinue:
			case TutorialType.AccelerateBuilding:
				ColliderBackground.SetActive(false);
				if (LoadArrowObject())
				{
					// Zeroes the local position of the first child of the hand's first child, so
					// the prefab must have that nesting.
					ArrowObject.transform.GetChild(0).transform.GetChild(0).transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
				ShowAndPositionArrow(tutorialSequence);
				break;

			// Gesture types turn the collider off so the gesture reaches the scene, and the hand
			// loops its gesture clip at the inspector offset.
			case TutorialType.DragonsBreath:
				ColliderBackground.SetActive(false);
				ShowArrowAnimation(HandAnimation.dragonsBreath, ArrowDragonsBreathOffset);
				break;

			case TutorialType.PinchToZoomCamera:
				ColliderBackground.SetActive(false);
				ShowArrowAnimation(HandAnimation.zoom, ArrowZoomOffset);
				break;

			case TutorialType.SlapImps:
				ColliderBackground.SetActive(false);
				ShowArrowAnimation(HandAnimation.swipe, ArrowSwipeOffset);
				break;

			// Blocking types turn the collider on with its button message disabled, so taps on it
			// do not advance the tutorial, and hide the hand.
			case TutorialType.RaidTutorialDungeon:
			case TutorialType.DoNothing:				      // same as TapAnywhere, but the tap and hand animation are NOT shown.
			case TutorialType.ReleaseTheChicken:
			case TutorialType.RunningOfTheChicken:
			case TutorialType.TapUnlock:
			case TutorialType.WaitForAchievementsWindowClose:
				ColliderBackground.SetActive(true);
				m_colliderButtonMessage.enabled = false;
				if (FullscreenColliderEnabled != null)
				{
					FullscreenColliderEnabled();
				}
				HideArrow();
				break;

			// Interactive types use no collider and no hand, leaving the board free for the
			// player's own action.
			case TutorialType.DigTiles:
			case TutorialType.DigTilesStart:
			case TutorialType.PlaceBuilding:
			case TutorialType.WaitForAllDead:
			case TutorialType.FillTiles:
			case TutorialType.DeployMinions:
			case TutorialType.SelectBuildingToContinue:
				ColliderBackground.SetActive(false);
				HideArrow();
				break;

			// Same collider setup as the blocking types, but the hand keeps whatever state it
			// already had.
			case TutorialType.NameDungeon:
			case TutorialType.BuildingDestroy:
				ColliderBackground.SetActive(true);
				if (FullscreenColliderEnabled != null)
				{
					FullscreenColliderEnabled();
				}
				m_colliderButtonMessage.enabled = false;
				break;

			// Any other type leaves the collider and the hand as they were.
			default:
				break;
		}

		// null reference for our ui object, if we aren't supposed to be taping it.
		if (tutorialSequence.tutorialType != TutorialType.TapUIElementToContinue &&
			tutorialSequence.tutorialType != TutorialType.TapBuildingPopupToContinue)
		{
			// The tap-element cases above have already used the element during this call; it is
			// not kept for other types.
			m_tapUIObject = null;
		}
	}

	public void HideArrow()
	{
		// The hand may never have been created, in which case there is nothing to hide.
		if (ArrowObject == null)
		{
			return;
		}

		ArrowObject.SetActive(false);
	}

	//-------------------------------------------------------------------------
	public void HideTutorial()
	{
		// Disables the collider's button message first, so no further tap sends its message while
		// a character exits.
		if (m_colliderButtonMessage != null)
			m_colliderButtonMessage.enabled = false;

		// Only one character is closed, the narrator taking precedence. Passing true makes its
		// exit callback hide the window anchor. With no character showing, the anchor is hidden at
		// once.
		if (CharacterImageAnchors[c_NARRATOR].activeSelf)		// CharacterImageAnchors[TutorialCharacterUsed.NARRATOR]
		{
			HideCharacter(c_NARRATOR, true);
		}
		else if (CharacterImageAnchors[c_ANTAGONIST].activeSelf)	// CharacterImageAnchors[TutorialCharacterUsed.ANTAGONIST]
		{
			HideCharacter(c_ANTAGONIST, true);
		}
		else
		{
			TutorialWindowAnchor.SetActive(false);
		}
	}

	//-------------------------------------------------------------------------
	private void ShowCharacter(uint whichCharacter, uint whichImage, string stringId)
	{
		// hide inactive character.
		for(uint i=0; i < c_NUM_CHARACTERS; i++)
		{
			// With two characters this hides exactly the other one and then stops.
			if(i != whichCharacter)
			{
				HideCharacter(i, false);
				break;
			}
		}

		// which images should we choose from.
		UIWidget[] tutorialCharacterImages;
		// Any value other than c_NARRATOR selects the antagonist images.
		if (whichCharacter == c_NARRATOR)	// TutorialCharacterUsed.NARRATOR
		{
			tutorialCharacterImages = NarratorImages;
		}
		else	// TutorialCharacterUsed.ANTAGONIST
		{
			tutorialCharacterImages = AntagonistImages;
		}

		// show the correct character image.
		for(int i = 0; i < m_numImages[whichCharacter]; i++)
		{
			// Comparing an int with a uint promotes both to long. With whichImage 2, only element
			// 2 is activated and the rest are hidden.
			tutorialCharacterImages[i].gameObject.SetActive(i == whichImage);
		}

		// activate window and animation.
		CharacterWindows[whichCharacter].SetActive(true);
		// A full entry (slide plus text pop) runs when the character is hidden or mid-exit.
		// Otherwise only the text pops again, as a dialogue advance.
		if (!CharacterImageAnchors[whichCharacter].activeSelf || m_isAnimatingOut[whichCharacter])
		{
			TweenPosition tween = CharacterImageAnchors[whichCharacter].GetComponent<TweenPosition>();
			// Replaces any OnCharacterExit callback that an earlier exit left on this same tween.
			tween.callWhenFinished = "OnCharacterEnter";
			tween.method = UITweener.Method.BounceIn;
			// Reset after Play rewinds the tween, so it runs forward from its start rather than
			// from where an exit left it.
			tween.Play(true);
			tween.Reset();

			TweenScale tween2 = CharacterTextObjects[whichCharacter].GetComponent<TweenScale>();
			tween2.method = UITweener.Method.BounceIn;
			tween2.Play(true);
			tween2.Reset();

			// Blocks OnTapToContinue until OnCharacterEnter runs, and cancels any pending exit so
			// OnCharacterExit will not deactivate this character.
			m_isAnimatingIn = true;
			m_isAnimatingOut[whichCharacter] = false;
			if(whichCharacter == c_NARRATOR)	// TutorialCharacterUsed.NARRATOR
			{
				AudioController.PostEvent(AudioController.Ui.PopupOpen);
			}
		}
		else
		{
			TweenScale tween = CharacterTextObjects[whichCharacter].GetComponent<TweenScale>();
			tween.method = UITweener.Method.BounceIn;
			tween.Play(true);
			tween.Reset();

			AudioController.PostEvent(AudioController.Ui.DialogueClick);
		}

		// Needed because an earlier exit callback deactivates these objects.
		CharacterTextObjects[whichCharacter].SetActive(true);
		CharacterImageAnchors[whichCharacter].SetActive(true);

		// show text (the gotcha string)
		if(StringTables.Tutorial.HasValue(stringId))
		{
			// Looks the ID up in the tutorial table first and falls back to the challenges table,
			// so a sequence can use IDs from either table.
			CharacterLabels[whichCharacter].text = StringTables.Tutorial.GetValue(stringId);
		}
		else
		{
			CharacterLabels[whichCharacter].text = StringTables.Challenges.GetValue(stringId);
		}
	}

	//-------------------------------------------------------------------------
	private void HideCharacters()
	{
		HideCharacter(c_NARRATOR, false);		// TutorialCharacterUsed.NARRATOR
		HideCharacter(c_ANTAGONIST, false);		// TutorialCharacterUsed.ANTAGONIST
	}

	//-------------------------------------------------------------------------
	private void HideCharacter(uint whichCharacter, bool closeOnExit)
	{
		// A character that is already hidden is skipped, and its flags are left untouched.
		if (CharacterImageAnchors[whichCharacter].activeSelf)
		{
			TweenPosition tween = CharacterImageAnchors[whichCharacter].GetComponent<TweenPosition>();
			tween.method = UITweener.Method.EaseIn;
			// Play(false) runs both tweens in reverse. When the position tween finishes,
			// OnCharacterExit deactivates the character's objects.
			tween.Play(false);
			tween.callWhenFinished = "OnCharacterExit";

			TweenScale tween2 = CharacterTextObjects[whichCharacter].GetComponent<TweenScale>();
			tween2.method = UITweener.Method.EaseIn;
			tween2.Play(false);

			m_isAnimatingOut[whichCharacter] = true;
			// The last HideCharacter call decides whether the window closes. HideCharacters passes
			// false for both characters.
			m_closeOnExit = closeOnExit;
			if(whichCharacter == c_NARRATOR)	// TutorialCharacterUsed.NARRATOR
			{
				AudioController.PostEvent(AudioController.Ui.PopupClose);
			}
		}
	}

	//-------------------------------------------------------------------------
	private void ShowArrowAnimation(HandAnimation handAnim, Vector3 offset)
	{
		// Nothing happens without a prefab path, a parent and an Animation on the hand.
		if (!LoadArrowObject())
			return;

		// hand is animating full time.
		m_handAnim.wrapMode = WrapMode.Loop;
		switch(handAnim)
		{
			case HandAnimation.swipe:
				m_handAnim.Play("swipe_01_16FPS");
				break;
			case HandAnimation.tap:
				m_handAnim.Play("tap_01_16FPS");
				break;
			case HandAnimation.zoom:
				m_handAnim.Play("zoom_01_16FPS");
				break;
			case HandAnimation.dragonsBreath:
				m_handAnim.Play("dragonBreath_16FPS");
				break;
		}

		// remove NGUI anchor, if present.
		if (ArrowObject.GetComponent<UIAnchor>() != null)
		{
			// A UIAnchor left over from pointing at a UI element would keep repositioning the
			// hand, so it is removed before the hand is placed by offset.
			UnityEngine.Object.Destroy(ArrowObject.GetComponent<UIAnchor>());
		}

		// set the correct position.
		Vector3 newPosition = new Vector3(0.0f, 0.0f, ArrowObject.transform.localPosition.z);

		// move to desired location.
		ArrowObject.transform.localPosition = newPosition;
		// z keeps the hand's local depth, then the per-gesture offset is added.
		ArrowObject.transform.localPosition += offset;

		// rotate
		Vector3 newRotation = new Vector3(0.0f, 0.0f, 0.0f);
		// Resets the world rotation, undoing the tilt ShowAndPositionArrow may have applied.
		ArrowObject.transform.eulerAngles = newRotation;

		// activate arrow.
		ArrowObject.SetActive(true);

	}

	//-------------------------------------------------------------------------

	private void ShowAndPositionArrow(TutorialData.TutorialSequence tutorialSequence)
	{
		// Without a target element, the hand is neither moved nor shown here.
		if(m_tapUIObject == null)
			return;

		if (!LoadArrowObject())
			return;

		// hand animation ping-pongs.
		m_handAnim.wrapMode = WrapMode.PingPong;

		// animate hand and position it.
		UIExceptionObject exceptionObject = m_tapUIObject.GetComponent<UIExceptionObject>();
		// The element must have a UIExceptionObject because it is dereferenced directly. Its side
		// is used unless the sequence gives a side other than Center, so Center means no override.
		UIAnchor.Side higestPriorityAnchorTo = exceptionObject.anchorTo;
		if(tutorialSequence.arrowAnchorToOverride != UIAnchor.Side.Center)
		{
			higestPriorityAnchorTo = tutorialSequence.arrowAnchorToOverride;
		}

		// Picks the pointing clip by side. Center matches no case, so no new clip is played.
		switch (higestPriorityAnchorTo)
		{
			case UIAnchor.Side.TopLeft:
				m_handAnim.Play("point_04_26FPS");
				break;
			case UIAnchor.Side.Top:
			case UIAnchor.Side.TopRight:
			case UIAnchor.Side.Right:
				m_handAnim.Play("point_03_16FPS");
				break;
			case UIAnchor.Side.BottomRight:
			case UIAnchor.Side.Bottom:
				m_handAnim.Play("point_01_16FPS");
				break;
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.Left:
				m_handAnim.Play("point_02_16FPS");
				break;
		}

		// rotate.
		var rotation = new Vector3(ArrowObject.transform.eulerAngles.x,
								   ArrowObject.transform.eulerAngles.y,
								   ArrowObject.transform.eulerAngles.z);

		// Tilts around z: -30 degrees for Left, Right and Bottom, +30 for Top, and 0 for corners
		// and Center. The x and y angles keep the current world rotation.
		switch (higestPriorityAnchorTo)
		{
			case UIAnchor.Side.Left:
			case UIAnchor.Side.Right:
			case UIAnchor.Side.Bottom:
				rotation.z = -30;
				break;

			case UIAnchor.Side.Top:
				rotation.z = 30;
				break;

			default:
				rotation.z = 0;
				break;
		}

		ArrowObject.transform.eulerAngles = rotation;



		// Elements on the 3DUI layer are followed by a FloatingUIController. All other elements
		// are placed by NGUI anchoring or by their collider bounds.
		if(m_tapUIObject.layer == LayerMask.NameToLayer("3DUI"))
		{
			// remove NGUI anchor, if present.
			if (ArrowObject.GetComponent<UIAnchor>() != null)
			{
				UnityEngine.Object.Destroy(ArrowObject.GetComponent<UIAnchor>());
			}

			// NEW RULE
			// use FloatingUIController for any 3d ui tutorials. Previously, this was just for the
			// Caravan but switching to that would introduce tons of inconsistencies in the layouts and
			// stock objects it doesn't make sense for the Caravan to work this way while no other object
			// does.
			FloatingUIController floatingUIController = ArrowObject.GetComponent<FloatingUIController>();
			if(floatingUIController == null)
			{
				// Added and configured only once. Later calls just retarget AttachedObject.
				floatingUIController = ArrowObject.AddComponent<FloatingUIController>();
				floatingUIController.ScreenSpace = true;
				floatingUIController.UpdateRate = 0.0f;
			}
			floatingUIController.AttachedObject = m_tapUIObject;

		}
		else
		{
			// remove floating UI controller, if present.
			if (ArrowObject.GetComponent<FloatingUIController>() != null)
			{
				// Removed so that only one mechanism positions the hand.
				UnityEngine.Object.Destroy(ArrowObject.GetComponent<FloatingUIController>());
			}

			// anchor widget overrides all relative positioning
			if (exceptionObject.anchorWidget != null)
			{
				UIAnchor anchor = ArrowObject.GetComponent<UIAnchor>();
				if (anchor == null)
				{
					anchor = ArrowObject.AddComponent<UIAnchor>();
				}
				// The anchor places the hand on the chosen side of anchorWidget, replacing manual
				// placement.
				anchor.side = higestPriorityAnchorTo;
				anchor.widgetContainer = exceptionObject.anchorWidget;
			}
			else
			{
				// remove NGUI anchor, if present.
				if (ArrowObject.GetComponent<UIAnchor>() != null)
				{
					UnityEngine.Object.Destroy(ArrowObject.GetComponent<UIAnchor>());
				}

				// The fallback needs a BoxCollider on the element. The bounds are in the element's
				// local space.
				BoxCollider boxCollider = m_tapUIObject.GetComponent<BoxCollider>();
				// For example, center (10, 0) and size (40, 20) give a Rect spanning x from -10 to
				// 30 and y from -10 to 10.
				Rect uiBounds = new Rect(boxCollider.center.x-(boxCollider.size.x/2.0f), boxCollider.center.y-(boxCollider.size.y/2.0f), boxCollider.size.x, boxCollider.size.y);

				// set the correct position.
				Vector3 newPosition = new Vector3(boxCollider.center.x, boxCollider.center.y, 0.0f);

				// Corner sides move both axes and edge sides move one. With the rect above,
				// TopRight gives (30, 10) and Bottom gives (10, -10).
				if(higestPriorityAnchorTo != UIAnchor.Side.Center)
				{
					// default to center middle.
					if (higestPriorityAnchorTo == UIAnchor.Side.Right || higestPriorityAnchorTo == UIAnchor.Side.TopRight || higestPriorityAnchorTo == UIAnchor.Side.BottomRight)
					{
						newPosition.x = uiBounds.xMax;
					}
					else if (higestPriorityAnchorTo == UIAnchor.Side.Left || higestPriorityAnchorTo == UIAnchor.Side.TopLeft || higestPriorityAnchorTo == UIAnchor.Side.BottomLeft)
					{
						newPosition.x = uiBounds.xMin;
					}
					if (higestPriorityAnchorTo == UIAnchor.Side.Top || higestPriorityAnchorTo == UIAnchor.Side.TopRight || higestPriorityAnchorTo == UIAnchor.Side.TopLeft)
					{
						newPosition.y = uiBounds.yMax;
					}
					else if (higestPriorityAnchorTo == UIAnchor.Side.Bottom || higestPriorityAnchorTo == UIAnchor.Side.BottomRight || higestPriorityAnchorTo == UIAnchor.Side.BottomLeft)
					{
						newPosition.y = uiBounds.yMin;
					}
				}

				// get correct position.
				var transform = m_tapUIObject.transform;
				// Converts the local point to world space through the element's transform.
				newPosition = transform.TransformPoint(newPosition);

				// Only x and y follow the element; the hand keeps its current world z.
				newPosition.z = ArrowObject.transform.position.z;

				// move to desired location.
				ArrowObject.transform.position = newPosition;
			}


		}

		// show arrow.
		ArrowObject.SetActive(true);
	}

	public void LoadHandPrefab()
	{
		// Loads once into the static cache. The path of the first successful load serves every
		// window, and a null result is retried on the next call.
		if (m_arrowObjectPrefab == null)
		{
			m_arrowObjectPrefab = Resources.Load(ArrowObjectPrefabPath) as GameObject;
		}
	}
	//-------------------------------------------------------------------------
	// load the tutorial hand.
	private bool LoadArrowObject()
	{
		// if we don't have a spot to put it, don't do anything.
		if (String.IsNullOrEmpty(ArrowObjectPrefabPath) || ArrowObjectParent == null)
			return false;

		LoadHandPrefab();

		// The hand is created once per window and reused. It is parented under ArrowObjectParent
		// with zero local position and unit scale.
		if (m_arrowObject == null)
		{
			if (m_arrowObjectPrefab == null)
				return false;

			m_arrowObject = Instantiate(m_arrowObjectPrefab)as GameObject;

			if (m_arrowObject == null)
				return false;

			// put it in the right spot
			m_arrowObject.transform.parent = ArrowObjectParent.transform;
			m_arrowObject.transform.localPosition = Vector3.zero;
			m_arrowObject.transform.localScale = Vector3.one;

			// activate the hand
			m_arrowObject.SetActive(true);

			// get the animation
			m_handAnim = m_arrowObject.GetComponentInChildren<Animation>();
		}

		// Covers a hand that exists but has no Animation in its children.
		if (m_handAnim == null || m_arrowObject == null)
			return false;

		return true;
	}
}
