using System.Collections.Generic;

/// <summary>
/// Notification messages (JSON), as the server sends them in NotificationMessages and in the
/// player data, and as the manifest carries its marketing messages.
/// </summary>
public class NotificationData
{
    public class Message
    {
        public string uuid;

        /// <summary>
        /// Title and detail as UI string keys with their format arguments.
        /// </summary>
        public string string_id;
        public string[] string_params;
        public string detail_string_id;
        public string[] detail_string_params;

        /// <summary>
        /// Legacy detail text by language code, used when there is no detail string key.
        /// </summary>
        public Dictionary<string, string> raw_text;

        public string icon_id;
        public string forum_url;
        public string deep_link;

        /// <summary>
        /// Times as "yyyy-MM-dd HH:mm" (UTC); no start time means shown from the start, no end
        /// time means never ending.
        /// </summary>
        public string start_time;
        public string end_time;

        /// <summary>
        /// Set on the client for messages not yet read.
        /// </summary>
        public bool badge;

        public long GetStartTimeMS()
        {
            return string.IsNullOrEmpty(start_time) ? 0 : DkUtil.ParseTimeToSyncMS(start_time);
        }

        /// <summary>
        /// 0 when the message never ends.
        /// </summary>
        public long GetEndTimeMS()
        {
            return string.IsNullOrEmpty(end_time) ? 0 : DkUtil.ParseTimeToSyncMS(end_time);
        }

        /// <summary>
        /// The raw text in the client's language, else in the first language, else empty.
        /// </summary>
        public string GetLocalizedRawString()
        {
            string text;
            if (raw_text != null)
            {
                if (raw_text.TryGetValue(StringTables.LanguageCode, out text) || raw_text.TryGetValue(StringTables.LanguageCodes[0], out text))
                {
                    return text;
                }
            }

            return string.Empty;
        }
    }

    public List<Message> messages = new List<Message>();
}
