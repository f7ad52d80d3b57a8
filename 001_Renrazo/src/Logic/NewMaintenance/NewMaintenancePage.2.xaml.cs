using Renrazo.Data;
using Renrazo.Logic.NewMaintenance.ViewModel;
using Renrazo.Models;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.NewMaintenance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewMaintenancePage : ContentPage
    {
        private ProblematicVerticalStackLayout attachments = new ProblematicVerticalStackLayout();

        public NewMaintenancePage()
        {
            InitializeComponent();            
            BindingContext = this;
        }

        /// <summary>
        /// Quando viene selezionato un tipo di macchina (o se viene resettato), anche la selezione della macchina deve essere resettata.
        /// Ad ogni cambiamento il "filtro sulle macchine" non sarà più basato sulla selezione già fatta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _MachineTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            _MachinePicker.SelectedIndex = -1;
            FilterService.FilterMachines(!IsNewMaintenance);
        }

        /// <summary>
        /// Viene triggerato un filtraggio di tutto basato sull'ID della macchina selezionata.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _MachinePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            FilterService.FilterEverythingBasedMachineID();
        }

        /// <summary>
        /// Attach the event handled to the problem text if the form type is 'Correttiva'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProblemEditor_Focused(object sender, FocusEventArgs e)
        {
            if (IsCorrectiveMaintenance)
            {
                if (ProblemEditor.Text == MaintenanceModel.UNKNOWN_TASKS)
                {
                    ProblemEditor.Text = string.Empty;
                }

                ProblemEditor.Focused -= ProblemEditor_Focused;
            }
        }

        private void RemoveTypeFilter_Clicked(object sender, EventArgs e)
        {
            _MachineTypePicker.SelectedIndex = -1;
        }

        private void RemoveMachineFilter_Clicked(object sender, EventArgs e)
        {
            _MachinePicker.SelectedIndex = -1;
        }

        /// <summary>
        /// Per le preventive, al primo focus il testo predefinito degli eseguiti viene svuotato.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TasksEditor_Focused(object sender, FocusEventArgs e)
        {
            if (IsPreventiveMaintenance)
            {
                if (TasksEditor.Text == MaintenanceModel.UNKNOWN_TASKS)
                {
                    TasksEditor.Text = string.Empty;
                }

                TasksEditor.Focused -= TasksEditor_Focused;
            }
        }

        private async void _UtilizerPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_UtilizerPicker.SelectedItem is Models.UtilizerModel utilizerModel)
            {
                if (utilizerModel.Type == Data.UtilizerType.NEW_USER)
                {
                    var promptResult = await DisplayPromptAsync(string.Empty, string.Empty, "OK", "Annulla", maxLength: 20);

                    if (string.IsNullOrEmpty(promptResult) == false)
                    {
                        if (Form.AddUserManuallyAsync(promptResult) == false)
                        {
                            await Shell.Current.GoToAsync($"//{nameof(AboutPage)}");
                        }
                    }
                    else
                    {
                        _UtilizerPicker.SelectedIndex = -1;
                    }
                }
                else
                {
                    Form.AddUser(utilizerModel);
                }
            }
        }

        /// <summary>
        /// Quando cambio selezione sulla posizion devo automaticamente popolare il DoneBy.
        /// Lo faccio solo se l'operazione è di tipo nuova.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _PositionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsNewMaintenance)
            {
                Form.StampDoneByField(_PositionPicker.SelectedItem as PositionModel);
            }
        }

        private void RemovePosition_Clicked(object sender, EventArgs e)
        {
            _PositionPicker.SelectedIndex = -1;
        }

        private void EntryDoneBy_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                _PositionPicker.SelectedIndex = -1;
            }
        }

        private void _DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (Date.IsNull == false)
            {
                FilterService.FilterEverythingBasDate();
            }
        }

        private void ResetDate_Clicked(object sender, EventArgs e)
        {
            FilterService.FilterMachines();
        }

        private void RemoveUser_Clicked(object sender, EventArgs e)
        {
            _UtilizerPicker.SelectedIndex = -1;
        }

        private void AddAttachment_Clicked(object sender, EventArgs e)
        {
            if (Form.Operations != null && Form.Operations.Any())
            {
                attachments.Children.Clear();

                foreach (var op in Form.Operations)
                {
                    if (IsPreventiveMaintenance
                        && string.IsNullOrEmpty(op.ProblemText)
                        && op.Attachments.Count == 0)
                    {
                        Navigation.PopAsync();
                        return;
                    }
                    else if ((IsPreventiveMaintenance && string.IsNullOrEmpty(op.ProblemText) == false)
                            || IsCorrectiveMaintenance)
                    {
                        StringBuilder label = new StringBuilder(op.ProblemText);
                        label.Append(" (");
                        if (string.IsNullOrEmpty(op.Notes))
                        {
                            label.Append("Nessuna annotazione");
                        }
                        else
                        {
                            label.Append(op.Notes);
                        }
                        label.Append(") - ").Append(op.Attachments.Count).Append(" allegati");

                        ProblematicGrid entryGrid = new ProblematicGrid()
                        {
                            ContentTitle = label.ToString(),
                            File = attachments.LineSeparator + op.Attachments.Count,
                            GroupID = op.ID
                        };

                        entryGrid.Error += EntryGrid_Error;
                        attachments.Children.Add(entryGrid);
                    }
                }
            }
            else
            {
                ProblematicGrid entryGrid = new ProblematicGrid()
                {
                    ContentTitle = "*nessuna operazione*",
                    File = attachments.LineSeparator + 0,
                };

                entryGrid.Error += EntryGrid_Error;
                attachments.Children.Clear();
                attachments.Children.Add(entryGrid);
            }

            scroller.Content = attachments;
        }

        private void EntryGrid_Error(object sender, EventArgs e)
        {
            DisplayAlert("Errore", "Si è verificato un errore critico durante la creazione della maschera per le problematiche. Controllare la problematica di origine per risolvere il problema", "Capito");
        }
    }
}
