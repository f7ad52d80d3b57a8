/*
 * Loads maintenance forms and sends new maintenances through the remote data service, and reports
 * each outcome to the presenter given to the constructor. A null machine is reported as an
 * exception without calling the service. After a successful send, the presenter gets the new id at
 * once, while a separate refresh reloads the maintenance list into SessionManager and then
 * broadcasts a message. Both public methods are async void, so callers cannot await them and learn
 * results only through the presenter.
 */
using Renrazo.Entities;
using System;
using Renrazo.Managers;
using Renrazo.Utilities;
using Renrazo.Server.Error;

namespace Renrazo.Logic.NewMaintenance
{
    public class NewMaintenanceInteractor : INewMaintenanceInteractor
    {
        INewMaintenanceOutputActionPresenter _presenter;

        public NewMaintenanceInteractor(INewMaintenanceOutputActionPresenter presenter)
        {
            _presenter = presenter;
        }

        public async void DoGetMaintenanceForm(MachineEntity machine)
        {
            if (machine == null)
            {
                _presenter.ActionGetMaintenanceFormCompleted(new Exception("DoGetMaintenanceForm - no machine variable defined"));
                return;
            }

            Outcome<NewMaintenanceFormEntity, DataException> response = await RemoteDataManager.Instance.DataService.GetMaintenanceForm(machine.Id);
            // Only success and error are handled, so any other event value leaves the presenter
            // without a callback.
            switch (response.Event)
            {
                case OutcomeEvents.success:
                    {
                        _presenter.ActionGetMaintenanceFormCompleted(response.Element);
                        break;
                    }
                case OutcomeEvents.error:
                    {
                        _presenter.ActionGetMaintenanceFormCompleted(response.Error);
                        break;
                    }
            }
        }

        public async void DoSendMaintenance(MaintenanceFormEntity maintenance)
        {
            // The attachments travel as a separate argument alongside the entity that holds them.
            Outcome<CreateMaintenanceResponse, DataException> response = await RemoteDataManager.Instance.DataService.CreateMaintenance(maintenance, maintenance.Attachments);
            switch (response.Event)
            {
                case OutcomeEvents.success:
                {
                    // Not awaited: the refresh runs on its own, so the presenter below is called
                    // before the maintenance list has been reloaded.
                    UpdateLocalMaintenanceData();
                    // A missing id is passed as -1, so the presenter always receives an int.
                    _presenter.ActionSendMaintenanceFormCompleted(response.Element.IdManutenzione != null ? response.Element.IdManutenzione.Value: -1);
                    break;
                }
                case OutcomeEvents.error:
                {
                    _presenter.ActionSendMaintenanceFormCompleted(response.Error);
                    break;
                }
            }
        }

        private async void UpdateLocalMaintenanceData()
        {
            Outcome<MaintenancesEntity, DataException> response = await RemoteDataManager.Instance.DataService.GetMaintenances();

            switch (response.Event)
            {
                case OutcomeEvents.success:
                    {
                        SessionManager.Instance.Maintenances = response.Element;
                        // Subscribers registered for this message name with
                        // NewMaintenanceInteractor as sender are notified; the session list is
                        // assigned first, so they read the new data.
                        Xamarin.Forms.MessagingCenter.Send<NewMaintenanceInteractor>(this, "ActionGetMaintenancesCompleted");
                        break;
                    }
                case OutcomeEvents.error:
                    {
                        // On failure the error is only logged and the previously stored list stays
                        // in place.
                        System.Console.WriteLine("Error updating maintenance list");
                        break;
                    }
            }

        }
    }
}
