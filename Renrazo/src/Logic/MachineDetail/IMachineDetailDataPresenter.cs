/*
 * Bindable state of a machine detail screen: the machine, its extra registry fields, and two
 * separate attachment collections of the same element type.
 */
using System.Collections.ObjectModel;
using Renrazo.Entities;

namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
///	Machine Detail Data Presenter
	/// </summary>
	public interface IMachineDetailDataPresenter
	{
		MachineEntity Machine { get; set; }
		ObservableCollection<RegistryFieldsEntity> Extras { get; set; }
		ObservableCollection<AttachmentsEntity> Attachments { get; set; }
		ObservableCollection<AttachmentsEntity> ExternalAttachments { get; set; }
	}
}
