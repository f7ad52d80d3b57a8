/*
 * Async data operations, each returning an Outcome that pairs a result entity with DataException.
 * Forms and maintenance data take int ids, but attachments, PDF and print take the id as a string,
 * so callers holding an int must convert it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrazo.Entities;
using Renrazo.Server.Error;
using Renrazo.Utilities;

namespace Renrazo.Server.Service
{
	public interface IDataService
	{
		Task<Outcome<MachinesEntity, DataException>> GetMachines();
		Task<Outcome<MaintenancesEntity, DataException>> GetMaintenances();
		Task<Outcome<ListsEntity, DataException>> GetDataLists();
		Task<Outcome<NewMaintenanceFormEntity, DataException>> GetMaintenanceForm(int idMachine);
		Task<Outcome<MaintenanceFormEntity, DataException>> GetMaintenanceData(int idMaintenance);
		/// <summary>
		/// Attachments travel as a separate list beside MaintenanceFormEntity, not inside it.
		/// </summary>
		Task<Outcome<CreateMaintenanceResponse, DataException>> CreateMaintenance(MaintenanceFormEntity data, List<AttachmentEntity> attachments);
		Task<Outcome<AttachmentsResponseEntity, DataException>> GetAttachments(string maintenanceId, bool isMaintenance);
		Task<Outcome<PdfResponseEntity, DataException>> GetPdf(string maintenanceId);

		Task<Outcome<PrintResponseEntity, DataException>> ServerPrint(string maintenanceId);
	}
}
