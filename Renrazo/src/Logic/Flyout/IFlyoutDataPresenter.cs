/*
 * Declares the bindable state behind the flyout's machine and maintenance lists: each list appears
 * twice, as a full collection and a filtered one, next to the filter values, refresh flags and
 * value lists for brands, models, positions and types.
 */
using System;
using System.Collections.ObjectModel;
using Renrazo.Entities;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout Data Presenter Interface
	/// </summary>
	public interface IFlyoutDataPresenter
	{
		// Observable Collections
		ObservableCollection<MachineEntity> Machines { get; set; }
		ObservableCollection<MachineEntity> MachinesFiltered { get; set; }
		ObservableCollection<MaintenanceEntity> Maintenances { get; set; }
		ObservableCollection<MaintenanceEntity> MaintenancesFiltered { get; set; }

		// Filters
		MachineType FilterType { get; set; }
		string FilterCode { get; set; }
		string FilterBrand { get; set; }
		string FilterModel { get; set; }
		string FilterLocation { get; set; }

		/// <summary>
		/// FilterDate is a non-nullable DateTime, so it cannot by itself mark that no date filter
		/// is set; only the boolean date flags below can express that.
		/// </summary>
		DateTime FilterDate { get; set; }
		int FilterId { get; set; }
		string FilterUser { get; set; }
		string FilterMachine { get; set; }

		// Boolean states
		bool DateSelected { get; set; }
		bool IsDateChecked { get; set; }
		bool IsRefreshingMachines { get; set; }
		bool IsRefreshingMaintenances { get; set; }

		// Observable collections
		ObservableCollection<string> Brands { get; set; }
		ObservableCollection<string> Models { get; set; }
		ObservableCollection<string> Positions { get; set; }
		ObservableCollection<MachineType> Types { get; set; }
	}
}
