/*
 * Holds the settings needed to reach an FTP server: user name, password, host, remote folder and
 * port. The constructors that take arguments set ServerFolder to an empty string and Port to 21,
 * the usual FTP control port, when those values are not given. The parameterless constructor sets
 * nothing, so the strings stay null and Port stays 0 until the properties are assigned.
 */
namespace Renrazo.Server.Service
{
    public class FtpData
    {
        private string _username;
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        private string _server;
        public string Server
        {
            get
            {
                return _server;
            }
            set
            {
                _server = value;
            }
        }

        private string _serverFolder;
        public string ServerFolder
        {
            get
            {
                return _serverFolder;
            }
            set
            {
                _serverFolder = value;
            }
        }

        /// <summary>
        /// No range check is made, so any int, including 0 or a negative value, is stored as given.
        /// </summary>
        private int _port;
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so the constructors below can read
        /// this value. The parameterless constructor never applies it, which leaves Port at 0.
        /// </summary>
        private readonly int _defaultPort = 21;
        public FtpData()
        {
        }

        public FtpData(string username, string password, string server)
        {
            this.Username = username;
            this.Password = password;
            this.Server = server;
            this.ServerFolder = "";
            this.Port = _defaultPort;
        }

        public FtpData(string username, string password, string server, string serverFolder)
        {
            this.Username = username;
            this.Password = password;
            this.Server = server;
            this.ServerFolder = serverFolder;
            this.Port = _defaultPort;
        }

        /// <summary>
        /// Takes a port but no folder, so ServerFolder falls back to an empty string.
        /// </summary>
        public FtpData(string username, string password, string server, int port)
        {
            this.Username = username;
            this.Password = password;
            this.Server = server;
            this.ServerFolder = "";
            this.Port = port;
        }

        public FtpData(string username, string password, string server, string serverFolder, int port)
        {
            this.Username = username;
            this.Password = password;
            this.Server = server;
            this.ServerFolder = serverFolder;
            this.Port = port;
        }

    }
}
