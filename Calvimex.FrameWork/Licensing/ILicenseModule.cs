/*
 * Declares the read-only view of one licensed module: its key, install timestamp, trial days,
 * state and validation call.
 */
namespace Calvimex.FrameWork.Licensing
{
    public interface ILicenseModule
    {
        string InstallTimeStamp { get; }
        ulong LicenseKey { get; }
        string Name { get; }
        string Label { get; }
        int TrialRestDays { get; }
        bool Enabled { get; }
        LicenseState State { get; }
        bool Validate();
    }
}
