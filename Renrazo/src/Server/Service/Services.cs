/*
 * Defines two services that each wrap another implementation of their own interface and forward
 * every call to it unchanged. Every method returns the wrapped task directly, so nothing is
 * awaited, caught or changed here. Results and failures arrive exactly as the wrapped remote
 * produces them, as Outcome values pairing the data with LoginException or DataException. The
 * callers and the remote therefore share the same interface contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrazo.Entities;
using Renrazo.Server.Error;
using Renrazo.Utilities;

namespace Renrazo.Server.Service
{
    /// <summary>
    /// Hands every call on to the remote it wraps.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Taken from the constructor without a null check, so a null remote fails on the first
        /// call rather than at construction.
        /// </summary>
        private readonly IAuthenticationService _remote;

        public AuthenticationService(IAuthenticationService remote)
        {
            _remote = remote;
        }

        public Task<Outcome<UserEntity, LoginException>> Login(LoginEntity credentials) => _remote.Login(credentials);

        public Task<Outcome<string, LoginException>> Logout() => _remote.Logout();

        public Task<Outcome<string, LoginException>> CheckToken() => _remote.CheckToken();
    }

    /// <summary>
    /// Hands every call on to the remote it wraps.
    /// </summary>
    public class DataService : IDataService
    {
        /// <summary>
        /// As with the authentication service, a null remote fails only when the first call reaches
        /// it.
        /// </summary>
        private readonly IDataService _remote;

        public DataService(IDataService remote)
        {
            _remote = remote;
        }

        public Task<Outcome<MachinesEntity, DataException>> GetMachines() => _remote.GetMachines();

        public Task<Outcome<MaintenancesEntity, DataException>> GetMaintenances() => _remote.GetMaintenances();

        public Task<Outcome<ListsEntity, DataException>> GetDataLists() => _remote.GetDataLists();

        /// <summary>
        /// Takes a machine id, whereas GetMaintenanceData below takes a maintenance id; both ids
        /// are passed on untouched.
        /// </summary>
        public Task<Outcome<NewMaintenanceFormEntity, DataException>> GetMaintenanceForm(int idMachine) => _remote.GetMaintenanceForm(idMachine);

        public Task<Outcome<MaintenanceFormEntity, DataException>> GetMaintenanceData(int idMaintenance) => _remote.GetMaintenanceData(idMaintenance);

        public Task<Outcome<CreateMaintenanceResponse, DataException>> CreateMaintenance(MaintenanceFormEntity data, List<AttachmentEntity> attachments) =>
            _remote.CreateMaintenance(data, attachments);

        /// <summary>
        /// The isMaintenance flag is passed through as is; what it selects is left entirely to the
        /// remote.
        /// </summary>
        public Task<Outcome<AttachmentsResponseEntity, DataException>> GetAttachments(string maintenanceId, bool isMaintenance) =>
            _remote.GetAttachments(maintenanceId, isMaintenance);

        public Task<Outcome<PdfResponseEntity, DataException>> GetPdf(string maintenanceId) => _remote.GetPdf(maintenanceId);

        public Task<Outcome<PrintResponseEntity, DataException>> ServerPrint(string maintenanceId) => _remote.ServerPrint(maintenanceId);
    }
}
