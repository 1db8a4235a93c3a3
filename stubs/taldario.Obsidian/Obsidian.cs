// Stand-in for taldario.Obsidian, the MVVM library that no registry serves: observable objects,
// commands, and interactions (a request object that a view shows as a dialog and fills in).
// Only what this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Interaction.DialogInteractions;

namespace taldario.Obsidian
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute((T)parameter);
    }

    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }

    public abstract class AsyncCommandBase : IAsyncCommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract Task ExecuteAsync(object parameter);

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class AsyncCommand : AsyncCommandBase
    {
        private readonly Func<object, Task> _execute;
        private readonly Func<object, bool> _canExecute;

        public AsyncCommand(Func<object, Task> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public override Task ExecuteAsync(object parameter) => _execute(parameter);
    }

    public interface IInteractionInvoker
    {
        void Invoke<T>(T interaction) where T : IInteraction;
    }

    /// <summary>
    /// Shows an interaction as a dialog: a new view of the type registered for it, in a window
    /// from the window factory; dialog interactions are the system's dialogs.
    /// </summary>
    public class InteractionInvoker : IInteractionInvoker
    {
        public void Invoke<T>(T interaction) where T : IInteraction
        {
            if (interaction is FolderBrowserInteraction folderBrowser)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = folderBrowser.SelectedPath })
                {
                    folderBrowser.Success = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                    if (folderBrowser.Success)
                        folderBrowser.SelectedPath = dialog.SelectedPath;
                }
                return;
            }

            var view = (FrameworkElement)Activator.CreateInstance(ViewRegistry.GetViewType(interaction.GetType()));
            var window = ViewRegistry.WindowFactory.CreateWindow(view);
            (view.DataContext as IInteractionAware)?.SetInteraction(interaction, window.Close);
            window.ShowDialog();
        }
    }
}

namespace taldario.Obsidian.Interaction
{
    public interface IInteraction
    {
    }

    /// <summary>
    /// A view model that is given its interaction and how to end it.
    /// </summary>
    public interface IInteractionAware
    {
        void SetInteraction(IInteraction interaction, Action finish);
    }

    public interface IWindowFactory
    {
        Window CreateWindow(object content);
    }

    public class DelegateWindowFactory : IWindowFactory
    {
        private readonly Func<object, Window> _createWindow;

        public DelegateWindowFactory(Func<object, Window> createWindow)
        {
            _createWindow = createWindow;
        }

        public Window CreateWindow(object content) => _createWindow(content);
    }

    public static class ViewRegistry
    {
        private static readonly Dictionary<Type, Type> Views = new Dictionary<Type, Type>();

        public static IWindowFactory WindowFactory { get; set; } = new DelegateWindowFactory(content => new Window { Content = content, SizeToContent = SizeToContent.WidthAndHeight });

        public static void RegisterInteraction(Type interactionType, Type viewType)
        {
            Views[interactionType] = viewType;
        }

        public static Type GetViewType(Type interactionType)
        {
            if (!Views.TryGetValue(interactionType, out var viewType))
                throw new ArgumentException("No view is registered for " + interactionType.Name);
            return viewType;
        }
    }
}

namespace taldario.Obsidian.Interaction.DialogInteractions
{
    public class FolderBrowserInteraction : IInteraction
    {
        public string SelectedPath { get; set; }
        public bool Success { get; set; }
    }
}

namespace taldario.Obsidian.Trigger
{
    public interface IInteractionRequest
    {
        void Raise<T>(T interaction, Action<T> callback = null) where T : IInteraction;
        Task<T> RaiseAsync<T>(T interaction) where T : IInteraction;
    }

    /// <summary>
    /// Shows the interaction through the invoker on the calling (UI) thread, then calls back.
    /// </summary>
    public class InteractionRequest : IInteractionRequest
    {
        private readonly IInteractionInvoker _invoker;

        public InteractionRequest(IInteractionInvoker invoker)
        {
            _invoker = invoker;
        }

        public void Raise<T>(T interaction, Action<T> callback = null) where T : IInteraction
        {
            _invoker.Invoke(interaction);
            callback?.Invoke(interaction);
        }

        public Task<T> RaiseAsync<T>(T interaction) where T : IInteraction
        {
            Raise(interaction);
            return Task.FromResult(interaction);
        }
    }
}
