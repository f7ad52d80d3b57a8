/*
 * Process-wide holder for the authentication and data services, built once on first access to
 * Instance; each service gets its own remote wrapper around its own client object.
 */
using Renrazo.Server.Remote;
using Renrazo.Server.Service;
using System;

namespace Renrazo.Managers
{
    public class RemoteDataManager
    {
    #region Init

        /// <summary>
        /// Lazy in its default mode creates the single instance once, even when several threads
        /// read Instance together.
        /// </summary>
        private static readonly Lazy<RemoteDataManager> lazy = new Lazy<RemoteDataManager>(() => new RemoteDataManager());


        private RemoteDataManager()
        {
            AuthenticationService = new AuthenticationService(new AuthenticationRemote(new Server.Client.Client()));
            DataService = new DataService(new DataRemote(new Server.Client.Client()));
        }

        public static RemoteDataManager Instance => lazy.Value;

    #endregion

    #region Remote

        public AuthenticationService AuthenticationService { get; private set; }
        public DataService DataService { get; private set; }

    #endregion
    }
}
