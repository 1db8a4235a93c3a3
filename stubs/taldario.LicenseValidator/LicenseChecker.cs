// Stand-in for the taldario.LicenseValidator library and its license server, which cannot be had:
// it keeps no activation and refuses every key, so no license ever counts as valid.
using System;
using Optional;

namespace taldario.LicenseValidator.Interface.Data
{
    public class Activation
    {
        public string Key { get; set; }
        public string MachineId { get; set; }
        public DateTime LicenseExpires { get; set; }

        public bool IsLicenseStillValid()
        {
            return LicenseExpires > DateTime.Now;
        }
    }
}

namespace taldario.LicenseValidator.Interface
{
    using taldario.LicenseValidator.Interface.Data;

    public interface ILicenseChecker
    {
        Option<Activation> GetSavedActivation();
        Option<string> GetSavedLicenseKey();
        Option<Activation> ActivateWithKey(string key);
    }

    public class LicenseChecker : ILicenseChecker
    {
        public Option<Activation> GetSavedActivation()
        {
            return Option.None<Activation>();
        }

        public Option<string> GetSavedLicenseKey()
        {
            return Option.None<string>();
        }

        /// <summary>
        /// The license server always refuses.
        /// </summary>
        public Option<Activation> ActivateWithKey(string key)
        {
            return Option.None<Activation>();
        }
    }
}
