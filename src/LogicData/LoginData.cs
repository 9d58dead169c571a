/*
 * Defines the records for login, registration, activation code and login-success messages, each
 * paired with a manager that follows one pattern. A manager's value constructor fills its record
 * for sending. GetXML serializes the record with XmlSerializer and returns an empty string on any
 * error. The string constructor calls GetData, which deserializes the XML into a new record and,
 * on any error, keeps and returns the record it already held. Each record field starts as a new
 * empty instance, so a failed parse leaves empty properties rather than a null record.
 */
using System.IO;
using System.Xml.Serialization;

namespace LogicData
{
    /// <summary>
    /// Serializes under a LoginData root element, with ID and Password child elements in
    /// declaration order.
    /// </summary>
    public class LoginData
    {
        private string _id;
        private string _pw;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Password
        {
            get { return _pw; }
            set { _pw = value; }
        }
    }

    public class LoginDataManager
    {
        public LoginData loginData = new LoginData();

        /// <summary>
        /// LogicClient.SendLoginMsg calls this only after rejecting empty values, so both fields
        /// are non-empty when a message is sent from there.
        /// </summary>
        public LoginDataManager(string id, string pw)
        {
            loginData.ID = id;
            loginData.Password = pw;
        }

        public LoginDataManager(string xml)
        {
            GetData(xml);
        }

        public string GetXML()
        {
            try
            {
                // A new writer and serializer are created on each call, so no state carries over
                // between sends.
                StringWriter writer = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(LoginData));
                serializer.Serialize(writer, loginData);

                return writer.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Deserializing into the field rather than a local means a later GetXML call sends back
        /// what was parsed.
        /// </summary>
        public LoginData GetData(string xml)
        {
            try
            {
                StringReader reader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(typeof(LoginData));
                loginData = (LoginData)serializer.Deserialize(reader);

                return loginData;
            }
            catch (System.Exception)
            {
                return loginData;
            }
        }
    }

    public class RegisterData
    {
        private string _id;
        private string _eMail;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string EMailAddress
        {
            get { return _eMail; }
            set { _eMail = value; }
        }
    }

    public class RegisterDataManager
    {
        /// <summary>
        /// The field shares its type's name. Inside the manager, typeof(RegisterData) refers to the
        /// type, while the assignments target this field.
        /// </summary>
        public RegisterData RegisterData = new RegisterData();

        /// <summary>
        /// LogicClient.SendRegisterMsg builds this after rejecting an empty id or e-mail address.
        /// </summary>
        public RegisterDataManager(string id, string emailAddress)
        {
            RegisterData.ID = id;
            RegisterData.EMailAddress = emailAddress;
        }

        public RegisterDataManager(string xml)
        {
            GetData(xml);
        }

        public string GetXML()
        {
            try
            {
                StringWriter writer = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(RegisterData));
                serializer.Serialize(writer, RegisterData);

                return writer.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public RegisterData GetData(string xml)
        {
            try
            {
                StringReader reader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(typeof(RegisterData));
                RegisterData = (RegisterData)serializer.Deserialize(reader);

                return RegisterData;
            }
            catch (System.Exception)
            {
                return RegisterData;
            }
        }
    }

    /// <summary>
    /// Pairs an id with the code typed into the account panel, and serializes under an
    /// ActiveCodeData root.
    /// </summary>
    public class ActiveCodeData
    {
        private string _id;
        private string _activeCode;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ActiveCode
        {
            get { return _activeCode; }
            set { _activeCode = value; }
        }
    }

    public class ActiveCodeDataManager
    {
        public ActiveCodeData ActiveCodeData = new ActiveCodeData();

        /// <summary>
        /// LogicClient.SendActiveCodeMsg builds this once both values are non-empty.
        /// </summary>
        public ActiveCodeDataManager(string id, string activeCode)
        {
            ActiveCodeData.ID = id;
            ActiveCodeData.ActiveCode = activeCode;
        }

        public ActiveCodeDataManager(string xml)
        {
            GetData(xml);
        }

        public string GetXML()
        {
            try
            {
                StringWriter writer = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(ActiveCodeData));
                serializer.Serialize(writer, ActiveCodeData);

                return writer.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public ActiveCodeData GetData(string xml)
        {
            try
            {
                StringReader reader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(typeof(ActiveCodeData));
                ActiveCodeData = (ActiveCodeData)serializer.Deserialize(reader);

                return ActiveCodeData;
            }
            catch (System.Exception)
            {
                return ActiveCodeData;
            }
        }
    }

    /// <summary>
    /// Received from the server. LogicClient recognises it by the "&lt;LoginSuccessData" text of
    /// its root element.
    /// </summary>
    public class LoginSuccessData
    {
        private string _id;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    public class LoginSuccessDataManager
    {
        public LoginSuccessData LoginSuccessData = new LoginSuccessData();
        
        /// <summary>
        /// LoginSuccessData has no field for loginCount, so only the id is kept.
        /// </summary>
        public LoginSuccessDataManager(string id, int loginCount)
        {
            LoginSuccessData.ID = id;
        }

        public LoginSuccessDataManager(string xml)
        {
            GetData(xml);
        }

        public string GetXML()
        {
            try
            {
                StringWriter writer = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(LoginSuccessData));
                serializer.Serialize(writer, LoginSuccessData);

                return writer.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public LoginSuccessData GetData(string xml)
        {
            try
            {
                StringReader reader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(typeof(LoginSuccessData));
                LoginSuccessData = (LoginSuccessData)serializer.Deserialize(reader);
                return LoginSuccessData;
            }
            catch (System.Exception)
            {
                return LoginSuccessData;
            }
        }
    }
}
