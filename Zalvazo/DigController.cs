/*
 * The dig input of build mode and the owner of dig and fill actions on cubes. A tap on rock queues
 * a dig through the JobManager (an imp walks over and digs it); a tap on a queued dig selects its
 * tag and opens the dig info panel. During a dig or fill tutorial only the tutorial's tiles may be
 * dug or filled, and the sequence ends once every one of them is done. Sets
 * GameManager.DigController.
 */
using UnityEngine;

public class DigController : InputListener
{
    /// <summary>Played on a cube when it is flattened.</summary>
    public GameObject DigEffect;

    private IntVector2? m_selectedDigTag;
    private TutorialSequenceID m_tutorialSequence = TutorialSequenceID.TUTORIAL_NONE;

    private void Awake()
    {
        GameManager.DigController = this;
    }

    private void OnDestroy()
    {
        StopWatchingTutorialTiles();
        if (GameManager.DigController == this)
        {
            GameManager.DigController = null;
        }
    }

    private bool InDigTutorial
    {
        get { return m_tutorialSequence != TutorialSequenceID.TUTORIAL_NONE; }
    }

    public override bool OnTap(int touchId, Vector2 screenPos)
    {
        if (!DkUtil.IsCurrentGameState<BuildModeState>() || GameManager.Layout == null || GameManager.JobManager == null)
        {
            return false;
        }

        DungeonCube cube = InputController.GetCubeFromScreenPos(screenPos);
        if (cube == null)
        {
            DeselectDigTag();
            return false;
        }

        // A queued dig: select its tag and show its panel.
        if (GameManager.JobManager.HasJobAtPosition<DigJob>(cube.Position))
        {
            m_selectedDigTag = cube.Position;
            BuildUIController.ShowDigInfo(GameManager.JobManager.GetJobAt(cube.Position));
            return true;
        }

        DeselectDigTag();
        if (cube.IsFlat || !cube.IsMutable || cube.ContainsBuilding)
        {
            return false;
        }

        if (InDigTutorial && !MonoSingleton<TutorialController>.Instance.IsDiggable(m_tutorialSequence, cube.Position))
        {
            // Other rock is left alone while the tutorial points at its tiles.
            return true;
        }

        if (GameManager.JobManager.AddDigJob(cube.Position, null, 0))
        {
            TutorialController.StartDigHintSequence(cube);
        }
        return true;
    }

    public bool HasDigTagSelected()
    {
        return m_selectedDigTag.HasValue;
    }

    public void DeselectDigTag()
    {
        if (m_selectedDigTag.HasValue)
        {
            m_selectedDigTag = null;
            BuildUIController.HideDigInfo();
        }
    }

    /// <summary>
    /// A dig may be cancelled while it is queued and outside the tutorials.
    /// </summary>
    public bool CanCancelDig(IntVector2 position)
    {
        return !InDigTutorial && !DkUtil.InAnyTutorial && GameManager.JobManager != null
            && GameManager.JobManager.HasJobAtPosition<DigJob>(position);
    }

    /// <summary>
    /// Drops the dig's tag from the saved dungeon and tells the server; the caller cancels the job.
    /// </summary>
    public void CancelDig(IntVector2 position)
    {
        DigJob job = GameManager.JobManager.GetJobAt(position) as DigJob;
        if (job == null)
        {
            return;
        }

        DungeonData.DigTag digTag = job.AcceleratedData as DungeonData.DigTag;
        if (digTag != null)
        {
            GameManager.CurrentPlayer.Dungeon.dig_tags.Remove(digTag);
        }
        NotificationController.CancelRockDigComplete(position);

        dkprotocol.CubeDigCanceled canceled = new dkprotocol.CubeDigCanceled();
        canceled.cube_position = new dkprotocol.Coordinates();
        canceled.cube_position.x = position.x;
        canceled.cube_position.y = position.y;
        ClientNet.SendMessageToUEP<dkprotocol.CubeDigCanceled>(dkprotocol.MessageType.MsgType_CubeDigCanceled, canceled, ClientNet.Compression.None);

        if (m_selectedDigTag.HasValue && m_selectedDigTag.Value == position)
        {
            DeselectDigTag();
        }
    }

    /// <summary>
    /// A cube can be filled with rock when it is open, changeable floor with nothing on it and no
    /// job queued; in a fill tutorial only the tutorial's tiles.
    /// </summary>
    public bool CanFill(DungeonCube cube)
    {
        if (cube == null || !cube.IsFlat || !cube.IsMutable || cube.ContainsBuilding || cube.ContainsObstruction)
        {
            return false;
        }
        if (GameManager.JobManager != null && GameManager.JobManager.HasJobAtPosition(cube.Position))
        {
            return false;
        }
        if (InDigTutorial && !MonoSingleton<TutorialController>.Instance.IsFillable(m_tutorialSequence, cube.Position))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Raises the cube back to rock and tells the server.
    /// </summary>
    public void FillCube(DungeonCube cube)
    {
        if (!CanFill(cube))
        {
            return;
        }
        GameManager.Layout.RaiseCube(cube.Position);

        dkprotocol.CubeFilled filled = new dkprotocol.CubeFilled();
        filled.cube_position = new dkprotocol.Coordinates();
        filled.cube_position.x = cube.Position.x;
        filled.cube_position.y = cube.Position.y;
        ClientNet.SendMessageToUEP<dkprotocol.CubeFilled>(dkprotocol.MessageType.MsgType_CubeFilled, filled, ClientNet.Compression.None);
    }

    /// <summary>
    /// Starts a dig, accelerate or fill tutorial sequence. False when its tiles are already done,
    /// so there is nothing for the player to do.
    /// </summary>
    public bool StartDigTutorial(TutorialSequenceID sequence)
    {
        m_tutorialSequence = sequence;
        if (AreTutorialTilesDone())
        {
            m_tutorialSequence = TutorialSequenceID.TUTORIAL_NONE;
            return false;
        }
        if (GameManager.Layout != null)
        {
            GameManager.Layout.CubeStateChanged += OnTutorialCubeChanged;
        }
        return true;
    }

    public void EndDigTutorial(TutorialSequenceID sequence)
    {
        if (sequence == m_tutorialSequence)
        {
            StopWatchingTutorialTiles();
            m_tutorialSequence = TutorialSequenceID.TUTORIAL_NONE;
        }
    }

    private void StopWatchingTutorialTiles()
    {
        if (GameManager.Layout != null)
        {
            GameManager.Layout.CubeStateChanged -= OnTutorialCubeChanged;
        }
    }

    private void OnTutorialCubeChanged(DungeonCube cube)
    {
        if (InDigTutorial && AreTutorialTilesDone())
        {
            StopWatchingTutorialTiles();
            MonoSingleton<TutorialController>.Instance.EndCurrentTutorialSequence();
        }
    }

    /// <summary>
    /// Dig tutorials are done when all their tiles are flat, fill tutorials when all are rock.
    /// </summary>
    private bool AreTutorialTilesDone()
    {
        TutorialController tutorial = MonoSingleton<TutorialController>.Instance;
        IntVector2[] tiles = tutorial.GetDiggableTiles(m_tutorialSequence);
        if (tiles == null || GameManager.Layout == null)
        {
            return true;
        }
        bool fill = tutorial.GetTutorialType(m_tutorialSequence) == TutorialType.FillTiles;
        foreach (IntVector2 tile in tiles)
        {
            DungeonCube cube = GameManager.Layout[tile];
            if (cube != null && cube.IsFlat == fill)
            {
                return false;
            }
        }
        return true;
    }
}
