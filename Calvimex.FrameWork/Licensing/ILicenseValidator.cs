/*
 * Declares the contract for checking, activating and deactivating licenses, and for looking up a
 * module by name, plus the states a module reports.
 */
namespace Calvimex.FrameWork.Licensing
{
    public interface ILicenseValidator
    {
        void Check();
        void Activate();
        void Deactivate();
        ILicenseModule GetModule(string name);
    }

    /// <summary>
    /// NotChecked is 0, so an unassigned LicenseState field reads as NotChecked.
    /// </summary>
    public enum LicenseState
    {
        NotChecked = 0,
        NotValid = 1,
        Activated = 2,
        Trial = 3,
        TrialExpired = 4
    }
}
