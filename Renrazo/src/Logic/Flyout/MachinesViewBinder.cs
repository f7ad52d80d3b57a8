/*
 * This view model ties a machines page to one FlyoutPresenter, which handles both page actions and
 * the filter and list data. The constructor subscribes to the "ActionGetMachinesCompleted"
 * message, then asks for machines. When that message arrives, the full session list is copied into
 * Machines and the stored filters are applied again. The Filter* methods save a criterion in the
 * data presenter and then run Filter, which narrows Machines and calls UpdateFilterLists.
 * UpdateFilterLists rebuilds the picker lists from the machines that are left.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
    public class MachinesViewBinder : BaseViewModel, IFlyoutView
    {
        /// <summary>
        /// Both fields point to the same FlyoutPresenter instance, set in the constructor.
        /// </summary>
        private IFlyoutInputActionPresenter _presenter;
        private IFlyoutDataPresenter _dataPresenter;

        public Page CurrentPage { get; }


        public MachineType SelectedType { get; set; }
        public string SelectedModel { get; set; }
        public string SelectedBrand { get; set; }
        public string SelectedPosition { get; set; }

        public bool IsRefreshingMaintenances { get; set; }
        /// <summary>
        /// The value lives in the data presenter; this setter only adds the change notification.
        /// </summary>
        public bool IsRefreshingMachines {
            get => _dataPresenter.IsRefreshingMachines;
            set { _dataPresenter.IsRefreshingMachines = value; OnPropertyChanged("IsRefreshingMachines"); }
        }

        /// <summary>
        /// Each read builds a new Command. It sets the refreshing flag before the fetch, and the
        /// completion handler clears it.
        /// </summary>
        public System.Windows.Input.ICommand RefreshMachinesCommand => 
            new Xamarin.Forms.Command(()=> { IsRefreshingMachines = true; _presenter.ActionGetMachines(); });
            

        public ObservableCollection<MachineEntity> Machines {
            get => _dataPresenter.MachinesFiltered; 
            set { _dataPresenter.MachinesFiltered = value; OnPropertyChanged("Machines"); }
        }

        public System.Windows.Input.ICommand OpenMaintenanceCommand { get; set; }

        public ObservableCollection<MachineType> TypeItems {
            get => _dataPresenter.Types; 
            set { _dataPresenter.Types = value; OnPropertyChanged("TypeItems"); } 
        }
        public ObservableCollection<string> Brands {
            get => _dataPresenter.Brands;
            set { _dataPresenter.Brands = value; OnPropertyChanged("Brands"); }
        }
        public ObservableCollection<string> Models {
            get => _dataPresenter.Models;
            set { _dataPresenter.Models = value; OnPropertyChanged("Models"); }
        }
        public ObservableCollection<string> Positions {
            get => _dataPresenter.Positions;
            set { _dataPresenter.Positions = value; OnPropertyChanged("Positions"); }
        }

        /// <summary>
        /// This is a reference comparison, so it is true whenever Machines holds any collection
        /// other than the full-list instance. Every Filter call assigns a new collection, so it is
        /// true after any Filter call.
        /// </summary>
        public bool IsRemoveTypeFilterEnabled => (_dataPresenter.Machines != _dataPresenter.MachinesFiltered);

        public MachinesViewBinder(MachinesPage page)
        {
            CurrentPage = page;
            FlyoutPresenter presenter = new FlyoutPresenter(this);

            this._presenter = presenter;
            this._dataPresenter = presenter;

            // The flag stays on until the completion handler below sets it to false.
            IsRefreshingMachines = true;
            //Suscribirse a la señal de actualziación de máquinas.
            MessagingCenter.Subscribe<FlyoutPresenter>(this, "ActionGetMachinesCompleted",
                (FlyoutPresenter sender) =>
                {
                    //Recuperar la lista nueva que ya se ha actualziado en el dataPresenter
                    Machines = new ObservableCollection<MachineEntity>(SessionManager.Instance.Machines.Machines);
                    //Poner IsRefreshing a False cuando haya finalizado la actualización de la lista de máquinas del presenter.
                    IsRefreshingMachines = false;
                    // With no reset, this filters the fresh copy just assigned, so criteria chosen
                    // before the refresh still apply.
                    Filter();
                }
                );
            //Iniciar la lista de máquinas recuperando del presenter.
            _presenter.ActionGetMachines();
            // The command takes the bound machine as its parameter.
            OpenMaintenanceCommand = new Command<Entities.MachineEntity>((Entities.MachineEntity arg) => { GoToNewMaintenance(arg); });
        }
        #region ACTIONS
        public void GoToNewMaintenance(MachineEntity machine)
        {
            _presenter.ActionGoToNewMaintenancePage(machine);
        }

        public void GoToMachineDetail(MachineEntity machine)
        {
            _presenter.ActionGoToMachineDetailPage(machine);
        }
        #endregion
        #region FILTERS
        /// <summary>
        /// Aplica el filtro a la lista de máquinas
        /// </summary>
        public void FilterByMachineType(MachineType mt = null)
        {
            // With a non-null type, filtering runs on the current Machines, so it only narrows the
            // existing result. Passing null resets to the full list first.
            _dataPresenter.FilterType = mt;
            OnPropertyChanged("IsRemoveTypeFilterEnabled");
            Filter(mt == null);
        }

        public void FilterByCode(string value = "")
        {
            _dataPresenter.FilterCode = value;
            // This always resets, so the code text is checked against the full list each time.
            // That lets a shorter search string widen the result.
            Filter(true);
        }
        public void FilterByBrand(string value = "")
        {
            _dataPresenter.FilterBrand = value;
            // A non-empty brand narrows the current result; an empty one restarts from the full
            // list.
            Filter(string.IsNullOrEmpty(value));
        }
        public void FilterByModel(string value = "")
        {
            _dataPresenter.FilterModel = value;
            Filter(string.IsNullOrEmpty(value));
        }
        public void FilterByLocation(string value = "")
        {
            _dataPresenter.FilterLocation = value;
            Filter(string.IsNullOrEmpty(value));
        }

        public void UpdateCode(string value)
        {
            // The Update* methods only store a criterion. It takes effect on the next Filter call.
            _dataPresenter.FilterCode = value;
        }
        public void UpdateBrand(string value)
        {
            _dataPresenter.FilterBrand = value;
        }
        public void UpdateModel(string value)
        {
            _dataPresenter.FilterModel = value;
        }
        public void UpdateLocation(string value)
        {
            _dataPresenter.FilterLocation = value;
        }

        public void Filter(bool reset = false)
        {
            // Reset puts the full-list instance back into Machines before the criteria run on it.
            if (reset)
                Machines = _dataPresenter.Machines;

            var outByType = Machines;
            if (_dataPresenter.FilterType != null)
            {
                // Type matches when the machine's Type equals the selected type's Id.
                outByType = new ObservableCollection<MachineEntity>(Machines.Where(m => m.Type == _dataPresenter.FilterType.Id));
            }

            // An empty criterion returns the whole list, so it removes nothing in the
            // intersection. Matching is a case-insensitive substring test, and null fields never
            // match.
            var outByCode = !string.IsNullOrEmpty(_dataPresenter.FilterCode) ?
                Machines.Where(m => m.Code != null && m.Code.Contains(_dataPresenter.FilterCode, StringComparison.InvariantCultureIgnoreCase)) :
                Machines;

            var outByBrand = !string.IsNullOrEmpty(_dataPresenter.FilterBrand) ?
                Machines.Where(m => m.Brand != null && m.Brand.Contains(_dataPresenter.FilterBrand, StringComparison.InvariantCultureIgnoreCase)) :
                Machines;

            var outByModel = !string.IsNullOrEmpty(_dataPresenter.FilterModel) ?
                Machines.Where(m => m.Model != null && m.Model.Contains(_dataPresenter.FilterModel, StringComparison.InvariantCultureIgnoreCase)) :
                Machines;

            var outByLocation = !string.IsNullOrEmpty(_dataPresenter.FilterLocation) ?
                Machines.Where(m => m.PositionString != null && m.PositionString.Contains(_dataPresenter.FilterLocation, StringComparison.InvariantCultureIgnoreCase)) :
                Machines;

            // Only machines present in every subset are kept, in the order of outByType, using
            // MachineEntity's default equality. For example, code "a1" with brand "X" keeps a
            // machine with Code "ZA10" and Brand "xyz" but drops one with Brand null.
            var filter = outByType.Intersect(outByCode).Intersect(outByBrand).Intersect(outByModel).Intersect(outByLocation);

            // A new collection goes through the Machines setter, which stores it as
            // MachinesFiltered and raises the notification.
            Machines = new ObservableCollection<MachineEntity>(filter);

            UpdateFilterLists();
        }

        /// <summary>
        /// Actualiza las listas de los filtros para mostrar unicamente los valores disponibles para filtrado
        /// </summary>
        public void UpdateFilterLists()
        {


            // These lists hold only values present in the current Machines, in first-seen order;
            // the Contains checks skip duplicates.
            var outByType = new ObservableCollection<MachineType>();
            var outByBrand = new ObservableCollection<string>();
            var outByModel = new ObservableCollection<string>();
            var outByPosition = new ObservableCollection<string>();

            foreach (var m in Machines)
            {
                // The type comes from the session type list by Id. A machine with no matching type
                // adds no type entry.
                var mType = SessionManager.Instance.DataLists.MachineTypes.Find(t => t.Id == m.Type);
                //Filtrado por typo.
                if (mType != null)
                {
                    if (!outByType.Contains(mType))
                        outByType.Add(mType);
                }
                //Filtrado por marca.
                if (!string.IsNullOrEmpty(m.Brand) && !outByBrand.Contains(m.Brand))
                    outByBrand.Add(m.Brand);

                //Fltrado por modelo.
                if (!string.IsNullOrEmpty(m.Model) && !outByModel.Contains(m.Model))
                    outByModel.Add(m.Model);

                //Filtrado por ubicacion.
                if (!string.IsNullOrEmpty(m.PositionString) && !outByPosition.Contains(m.PositionString))
                    outByPosition.Add(m.PositionString);
            }

            // Each setter replaces the presenter's list and raises its own notification.
            TypeItems = outByType;
            Brands = outByBrand;
            Models = outByModel;
            Positions = outByPosition;

            // The selections are copied from the stored criteria. The Selected* properties raise
            // nothing themselves, which is why the explicit notifications follow.
            SelectedType = _dataPresenter.FilterType;
            SelectedModel = _dataPresenter.FilterModel;
            SelectedPosition = _dataPresenter.FilterLocation;
            SelectedBrand = _dataPresenter.FilterBrand;

            this.OnPropertyChanged("SelectedType");
            this.OnPropertyChanged("SelectedPosition");
            this.OnPropertyChanged("SelectedModel");
            this.OnPropertyChanged("SelectedBrand");
        }

        public void ResetFilters()
        {
            // This restores the full-list instance and clears every criterion to null without
            // calling Filter. The picker lists are then rebuilt from all machines.
            Machines = _dataPresenter.Machines;
            _dataPresenter.FilterLocation = null;
            _dataPresenter.FilterBrand = null;
            _dataPresenter.FilterCode = null;
            _dataPresenter.FilterModel = null;
            _dataPresenter.FilterType = null;

            UpdateFilterLists();
        }



        #endregion
    }
}
