/*
 * Bindable state of a maintenance detail screen: the maintenance, its machine, form data, user and
 * attachments, all settable so the presenter can replace them.
 */
using System.Collections.ObjectModel;
using Renrazo.Entities;

namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail Data Presenter
	/// </summary>
	public interface IMaintenanceDetailDataPresenter
	{
		MaintenanceEntity Maintenance { get; set; }
		MachineEntity Machine { get; set; }
		MaintenanceFormEntity MaintenanceData { get; set; }
		UserEntity User { get; set; }
		ObservableCollection<AttachmentsEntity> Attachments { get; set; }
	}
}
