using System;
using Renrazo.Entities;

namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	///	Machine Detail Output Action Presenter Interface
	/// </summary>
	public interface IMachineDetailOutputActionPresenter
	{
		/// <summary>
		/// Uses the same AttachmentsResponseEntity as the maintenance detail attachment callback.
		/// </summary>
		void ActionGetAttachmentsCompleted(AttachmentsResponseEntity attachments);
		void ActionGetAttachmentsCompleted(Exception e);
	}
}
