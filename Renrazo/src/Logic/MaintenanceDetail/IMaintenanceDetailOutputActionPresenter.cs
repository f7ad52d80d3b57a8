/*
 * Completion callbacks for the maintenance detail screen: four operations, each an overload pair
 * taking either its response entity or an Exception.
 */
using System;
using Renrazo.Entities;

namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail Output Action Presenter Interface
	/// </summary>
	public interface IMaintenanceDetailOutputActionPresenter
	{
		/// <summary>
		/// Overload choice follows the argument type; a bare null literal matches both this and the
		/// Exception overload, so it does not build.
		/// </summary>
		void ActionGetMaintenanceDataCompleted(MaintenanceFormEntity entity);

		void ActionGetMaintenanceDataCompleted(Exception e);

		void ActionGetMaintenanceAttachmentsCompleted(AttachmentsResponseEntity attachments);

		void ActionGetMaintenanceAttachmentsCompleted(Exception e);

		void ActionGetPdfCompleted(PdfResponseEntity responseEntity);

		void ActionGetPdfCompleted(Exception e);

		void ActionServerPrintCompleted(PrintResponseEntity responseEntity);

		void ActionServerPrintCompleted(Exception e);
	}
}
