/*
 * Holds the string constants that game code and the native bridge share: notification names, keys
 * and values for result dictionaries, and authenticator identifiers. The class has no state or
 * methods. Because every member is a compile-time const, other assemblies copy the values into
 * their own code when they are built, so changing one means rebuilding anything that uses it.
 */
using UnityEngine;

public class NimbleBridge_Global
{
    public const string NIMBLE_ID               = "Nimble";
    public const string NIMBLE_DOMAIN           = "com.ea.nimble";

    // notifications
    public const string NOTIFICATION_NETWORK_STATUS_CHANGE          = "nimble.notification.networkStatusChange";
    public const string NOTIFICATION_LANGUAGE_CHANGE                = "nimble.notification.languageChange";
    public const string NOTIFICATION_LOGIN_STATUS_CHANGE            = "nimble.notification.loginStatusChange";
    public const string NOTIFICATION_IN_APP_MESSAGE_REFRESH         = "nimble.notification.inAppMessageRefresh";
    
    public const string DICTIONARY_KEY_REASON_STRING = "reason";
    public const string DICTIONARY_KEY_CAUSE_ERROR = "cause";
    /// <summary>
    /// The result flag is a string rather than a boolean. A dictionary whose "result" entry is "1"
    /// matches DICTIONARY_VALUE_RESULT_SUCCESS, and "0" matches DICTIONARY_VALUE_RESULT_FAILURE.
    /// </summary>
    public const string DICTIONARY_KEY_RESULT_BOOLEAN = "result";
    public const string DICTIONARY_KEY_ERROR_OBJECT = "error";
    public const string DICTIONARY_KEY_STATE_STRING = "state";
    public const string DICTIONARY_KEY_STATUS_STRING = "status";
    public const string DICTIONARY_KEY_MODE_STRING = "mode";
    public const string DICTIONARY_VALUE_RESULT_SUCCESS = "1";
    public const string DICTIONARY_VALUE_RESULT_FAILURE = "0";

    
    // Authenticator
    public const string AUTHENTICATOR_ANONYMOUS = "anonymous";
    public const string AUTHENTICATOR_FACEBOOK  = "facebook";
    public const string AUTHENTICATOR_ORIGIN    = "origin";

    // Identity

    public const string NOTIFICATION_IDENTITY_AUTHENTICATION_UPDATE = "nimble.notification.identity.authentication.update";
    /// <summary>
    /// The PID, persona and user info updates include an "authenticator" segment in their names.
    /// The authentication update and main-authenticator change do not.
    /// </summary>
    public const string NOTIFICATION_IDENTITY_PID_INFO_UPDATE       = "nimble.notification.identity.authenticator.pid.info.update";
    public const string NOTIFICATION_IDENTITY_PERSONA_INFO_UPDATE   = "nimble.notification.identity.authenticator.persona.info.update";
    public const string NOTIFICATION_IDENTITY_USER_INFO_UPDATE      = "nimble.notification.identity.authenticator.user.info.update";
    public const string NOTIFICATION_IDENTITY_MAIN_AUTHENTICATOR_CHANGE  = "nimble.notification.identity.main.authenticator.change";

    public const string IDENTITY_DICTIONARY_KEY_AUTHENTICATOR_ID    = "authenticatorId";
    public const string IDENTITY_DICTIONARY_KEY_PIDMAP_ID           = "pidMapId";
}
