/*
 * Defines the chat message record and a helper that converts it to and from XML with
 * XmlSerializer. One constructor fills the record from values for sending, and the other parses
 * received XML. GetXML and GetData swallow errors, returning an empty string or the record as it
 * was before the call.
 */
using System.IO;
using System.Xml.Serialization;

namespace LogicData
{
    public enum ChatType
    {
        NormalChat, SystemChat
    }

    public class ChatData
    {
        private string _chatMsg;

        private string _nickName;
        private ChatType _chatType;

        public string ChatMsg
        {
            get { return _chatMsg; }
            set { _chatMsg = value; }
        }

        public string NickName
        {
            get { return _nickName; }
            set { _nickName = value; }
        }

        public ChatType Type
        {
            get { return _chatType; }
            set { _chatType = value; }
        }
    }

    public class ChatDataManager
    {
        /// <summary>
        /// Starts as an empty record, so a failed parse still leaves a non-null value to read.
        /// </summary>
        public ChatData chatData = new ChatData();

        public ChatDataManager(string chatMsg, string nickName, ChatType chatType)
        {
            chatData.ChatMsg = chatMsg;
            chatData.NickName = nickName;
            chatData.Type = chatType;
        }

        public ChatDataManager(string xml)
        {
            GetData(xml);
        }

        public string GetXML()
        {
            try
            {
                StringWriter writer = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(ChatData));
                // Writing to a StringWriter puts an "<?xml" declaration first, which is the same
                // marker the network client splits received text on.
                serializer.Serialize(writer, chatData);

                return writer.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public ChatData GetData(string xml)
        {
            try
            {
                StringReader reader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(typeof(ChatData));
                // The field is replaced only on success, so chatData always holds the last good
                // parse or the initial record.
                chatData = (ChatData)serializer.Deserialize(reader);

                return chatData;
            }
            catch (System.Exception)
            {
                return chatData;
            }
        }
    }
}
