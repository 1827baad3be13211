/*
 * Lets a view initialise itself and report a selected project's Guid.
 */
using System;

namespace SCSFProjectTracker.ProjectModule
{
    public interface IProjectSelectView
    {
        void Initialise();
        Guid ProjectId();
    }
}
