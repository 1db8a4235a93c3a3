/*
 * Exposes the title replacement list of the current settings for editing. The list is read through
 * the settings wrapper on each access. A settings change raises TitleReplacements, so bindings
 * switch to the collection that is now current. Add and Remove also act on whichever collection is
 * current when they run.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings
{
    /// <summary>
    /// The title replacements: added, edited in the list and removed.
    /// </summary>
    public class TitleReplacementsViewModel : TranslatableViewModelBase<TitleReplacementsTranslation>
    {
        private readonly ICurrentSettings<ObservableCollection<TitleReplacement>> _titleReplacements;

        public TitleReplacementsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ObservableCollection<TitleReplacement>> titleReplacements,
            ICurrentSettingsProvider currentSettingsProvider) : base(translationUpdater)
        {
            _titleReplacements = titleReplacements;
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(TitleReplacements));
            // Adds a TitleReplacement made by its parameterless constructor; as an
            // ObservableCollection, the list notifies the view itself.
            AddCommand = new DelegateCommand(_ => TitleReplacements.Add(new TitleReplacement()));
            // No selection removes nothing.
            RemoveCommand = new DelegateCommand(r => TitleReplacements.Remove(r as TitleReplacement));
        }

        public ObservableCollection<TitleReplacement> TitleReplacements => _titleReplacements.Settings;
        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }
    }
}
