/*
 * Loads the attachments of one machine from the remote data service and returns them to the
 * presenter through one of two callbacks. The success callback gets a filtered response, and the
 * error callback gets the exception.
 */
using System.Linq;
using Renrazo.Managers;
using Renrazo.Server.Error;
using Renrazo.Utilities;

namespace Renrazo.Logic.MachineDetail
{
    /// <summary>
    /// Machine detail interactor.
    /// </summary>
    public class MachineDetailInteractor : IMachineDetailInteractor
    {
        #region fields/properties

        private IMachineDetailOutputActionPresenter _presenter;

        #endregion

        #region constructors

        public MachineDetailInteractor(IMachineDetailOutputActionPresenter presenter)
        {
            _presenter = presenter;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Get machine attachments start action.
        /// </summary>
        /// <param name="idMachine"></param>
        public async void GetAttachments(int idMachine)
        {
            // fetch the attachments.
            var outcome =
                await RemoteDataManager.Instance.DataService.GetAttachments(idMachine.ToString(), false);
            // Only success and error have a case. Any other event value reaches no callback, so
            // the presenter gets no answer.
            switch (outcome.Event)
            {
                case OutcomeEvents.success:
                    // Drops archived attachments and any whose path contains "manutenzioni". The
                    // response's list is replaced before it is passed on.
                    outcome.Element.Attachments = outcome.Element.Attachments
                        .Where(a => !a.Archived && !a.Path.Contains("manutenzioni")).ToList();
                    _presenter.ActionGetAttachmentsCompleted(outcome.Element);
                    break;
                case OutcomeEvents.error:
                    _presenter.ActionGetAttachmentsCompleted(outcome.Error);
                    break;
            }
        }

        #endregion

    }
}
