using Prism.Events;
using Tallenex.LANTAVIA.Pelvodor.UI.ViewModels;

namespace Tallenex.LANTAVIA.Pelvodor.UI.Events
{
    /// <summary>
    /// The repository manager made this configuration the current one.
    /// </summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The configuration to save into the current entry's file.
    /// </summary>
    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The configuration to save under a new name.
    /// </summary>
    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// The configuration to keep under a new name.
    /// </summary>
    public class RepositoryRenameEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// Save was asked for; the panel that edits the configuration answers with RepositorySaveEvent.
    /// </summary>
    public class RepositorySaveInvokedEvent : PubSubEvent
    {
    }

    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {
    }

    public class RepositoryRenameInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// A target property was chosen; the same property chosen twice is to be flagged.
    /// </summary>
    public class AutofillAndCopyValueSelectedPropertyChangedCheckForDuplicationEvent : PubSubEvent
    {
    }

    public class AutofillAndCopyValueEntryRemoveEvent : PubSubEvent<AutofillAndCopyEntryViewModel>
    {
    }
}
