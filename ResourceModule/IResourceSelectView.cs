namespace SCSFProjectTracker.ResourceModule
{
    /// <summary>
    /// Represents the Resources views in charge of the selection of an existing
    /// Resource.
    /// </summary>
    public interface IResourceSelectView
    {
        /// <summary>
        /// Retrieves the list of resource and hooks up to the service's events.
        /// </summary>
        void Initialise();
        /// <summary>
        /// Returns the id of the resource selected in it
        /// </summary>
        /// <returns>resource's id</returns>
        int ResourceId();
    }
}
