/*
 * Declares the bindable state of the new maintenance form: pick lists of machine types, machines,
 * positions and users; the current selections and date; the loaded form; one collection per kind
 * of form entry; two free-text fields; and the attachments.
 */
using System;
using System.Collections.ObjectModel;
using Renrazo.Entities;

namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance Data Presenter
	/// </summary>
	public interface INewMaintenanceDataPresenter
	{
		// Collections
		ObservableCollection<MachineType> MachineTypes { get; set; }
		ObservableCollection<MachineEntity> Machines { get; set; }
		ObservableCollection<Location> Positions { get; set; }
		ObservableCollection<Worker> Utilizers { get; set; }

		// SelectedData
		DateTime Date { get; set; }
		MachineEntity SelectedMachine { get; set; }
		Location SelectedPosition { get; set; }
		Worker SelectedUtilizer { get; set; }
		NewMaintenanceFormEntity Form { get; set; }
		string DoneBy { get; set; }


		// FormData
		ObservableCollection<AccountingMaintenanceFormEntity> Accountings { get; set; }
		ObservableCollection<CallMaintenanceFormEntity> Calls { get; set; }
		ObservableCollection<CounterMaintenanceFormEntity> Counters { get; set; }
		ObservableCollection<MaintenanceMaterialsFormEntity> Materials { get; set; }
		ObservableCollection<ProgramMaintenanceFormEntity> Programs { get; set; }
		ObservableCollection<SignedMaintenanceFormEntity> Signings { get; set; }
		ObservableCollection<StandardMaintenanceFormEntity> Standard { get; set; }
		/// <summary>
		/// Single holds RegistryFieldDataType items, unlike the neighbouring form collections,
		/// whose items are form entity types.
		/// </summary>
		ObservableCollection<RegistryFieldDataType> Single { get; set; }
		string ProblemText { get; set; }
		string ExecutedTasksText { get; set; }
		ObservableCollection<AttachmentEntity> Attachments { get; set; }
	}
}
