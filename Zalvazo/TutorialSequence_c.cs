/// <summary>
/// Enums describing tutorial steps: which track is used, what input a step waits for, and which
/// character and character image is shown.
/// </summary>
public enum TutorialTrack
{
  TUTORIAL_TRACK_A = 0,
  TUTORIAL_TRACK_B = 1,
}
/// <summary>
/// The numbers are explicit and run without gaps from 0 to 34, so a new kind goes at 35;
/// renumbering would change what any stored or cast int means.
/// </summary>
public enum TutorialType
{
  TapAnywhereToContinue = 0,
  TapUIElementToContinue = 1,
  PinchToZoomCamera = 2,
  SlapImps = 3,
  DigTiles = 4,
  RaidTutorialDungeon = 5,
  DigTilesStart = 6,
  AccelerateDig = 7,
  PlaceBuilding = 8,
  WaitForAllDead = 9,
  NameDungeon = 10,
  BuildingDestroy = 11,
  DefendYourDungeon = 12,
  QueueUpToArmySize = 13,
  WaitForEmptyCreatureQueue = 14,
  DoNothing = 15,
  TapBuildingPopupToContinue = 16,
  ReleaseTheChicken = 17,
  Hint = 18,
  RunningOfTheChicken = 19,
  FillTiles = 20,
  DailyRaidHint = 21,
  AccelerateBuilding = 22,
  TapUnlock = 23,
  FirstBuildingHint = 24,
  DeployMinions = 25,
  DragonsBreath = 26,
  HintCameraMove = 27,
  HintFormConfirmation = 28,
  WaitForAchievementsWindowClose = 29,
  TournamentStartHint = 30,
  LeagueHint = 31,
  ConsumedBuildingHint = 32,
  TournamentClosedHint = 33,
  SelectBuildingToContinue = 34,
}
public enum WhichAntagonistImage
{
  Normal = 0,
}
public enum WhichCharacter
{
  Narrator = 0,
  Antagonist = 1,
}
/// <summary>
/// Normal is 0, so it is the image an unset field holds.
/// </summary>
public enum WhichNarratorImage
{
  Normal = 0,
  Scared = 1,
  Happy = 2,
}
