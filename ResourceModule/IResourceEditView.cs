/*
 * A disposable resource editor: the presenter suspends its list notifications and rebinds it
 * around each save, and reapplies authorization on login changes.
 */
using System;
using ProjectTracker.Library;
namespace SCSFProjectTracker.ResourceModule
{
    public interface IResourceEditView : IDisposable
    {
        void Initialise(Resource resource);
        void RaiseListChangedEvents(bool value);
        void EndEdit();
        void RebindDataSource(object resource);
        void ResetDataBindings();
        void ApplyAuthorizationRules();
    }
}
