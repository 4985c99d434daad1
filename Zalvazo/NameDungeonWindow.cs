/*
 * Lets the player rename their dungeon. The window sends the sanitized name to the server and
 * waits for the response event, which either closes the window and charges gems or shows a
 * localized error. While enabled it keeps a fullscreen overlay up and listens for the response. It
 * slides upward while its input field has focus.
 */
using dkprotocol;
using UnityEngine;

public class NameDungeonWindow : MonoBehaviour
{
    public UILabel m_errorMessage;
    public UIInput m_inputField;
    public UISprite m_background;

    private bool m_inputMoved = false;

    protected virtual void Awake()
    {
        if(m_inputField != null)
        {
            // Caps typing at the server's configured maximum name length.
            m_inputField.maxChars =(int) GameManager.CoreData.dungeon_name_max_length;
        }    
    }

    protected virtual void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps one handler per enabled window,
        // even if the window is shown repeatedly.
        ClientNet.OnNameDungeonResponseReceived += ClientNet_OnNameDungeonResponseReceived;
        MonoSingleton<BuildUIController>.Instance.FullscreenOverlay.SetActive(true);
    }

    void OnDisable()
    {
        ClientNet.OnNameDungeonResponseReceived -= ClientNet_OnNameDungeonResponseReceived;
    }

    private void Update()
    {
        if (m_inputField.selected) 
        {           
            // m_inputMoved makes sure each tween starts only once per focus change. For example,
            // with a background y-scale of 400 the window slides to y = 200 over one second, and
            // back to 0 when focus is lost.
            if (!m_inputMoved) 
            {
                TweenPosition.Begin(gameObject, 1.0f, new Vector3(0.0f, m_background.transform.localScale.y * 0.5f, 0.0f));
                m_inputMoved = true;
            }
        }
        else 
        {
            if (m_inputMoved) 
            {
                TweenPosition.Begin(gameObject, 1.0f, new Vector3(0.0f, 0.0f, 0.0f));
                m_inputMoved = false;
            }
        }
    }

    private void OnSubmit(string inputString)
    {
        // Empty input sends nothing. Otherwise the name is sanitized and sent uncompressed, and
        // the result only arrives through ClientNet_OnNameDungeonResponseReceived.
        if (string.IsNullOrEmpty(inputString))
        {
            return;
        }
        NameDungeonRequest nameDungeonRequest = new NameDungeonRequest();
        nameDungeonRequest.dungeon_name = DkUtil.SanitizePlayerInput(inputString);
        ClientNet.SendMessageToUEP<NameDungeonRequest>(MessageType.MsgType_NameDungeonRequest, nameDungeonRequest, ClientNet.Compression.None);
    }

    private void OnButtonSubmit()
    {
        if (m_inputField != null)
        {
            OnSubmit(m_inputField.text);
        }
    }

    protected virtual void ClientNet_OnNameDungeonResponseReceived(ServerErrorType error, string newName)
    {
        if (error == ServerErrorType.SERROR_SUCCESS)
        {
            gameObject.SetActive(false);
            // The overlay is turned off only here, on success, because OnDisable does not touch
            // it.
            MonoSingleton<BuildUIController>.Instance.FullscreenOverlay.SetActive(false);

            // Gems are deducted on the client only after the server accepts the name, and never
            // during the main tutorial or when there is no current player.
            if (!DkUtil.InMainTutorial && GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, GameManager.CoreData.rename_dungeon_gem_cost, "rename_dungeon");
            }
        }
        else if (m_errorMessage != null)
        {
            m_errorMessage.gameObject.SetActive(true);
            // Error text is looked up by the enum's name. The length error is also given the
            // minimum and maximum lengths as format arguments.
            if (error == ServerErrorType.SERROR_DUNGEON_NAME_LENGTH_INVALID)
            {
                m_errorMessage.text = StringTables.Server.GetValue(error.ToString(), new object[] 
                { GameManager.CoreData.dungeon_name_min_length, GameManager.CoreData.dungeon_name_max_length });
            }
            else
            {
                m_errorMessage.text = StringTables.Server.GetValue(error.ToString());
            }
            // The input is cleared after every error. If m_errorMessage is unassigned, errors are
            // ignored entirely.
            m_inputField.text = string.Empty;
        }
    }
}
