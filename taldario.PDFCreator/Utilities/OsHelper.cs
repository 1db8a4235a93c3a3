/*
 * Reads the 64-bit flag straight from Environment.Is64BitOperatingSystem.
 */
using System;

namespace taldario.PDFCreator.Utilities
{
    public class OsHelper : IOsHelper
    {
        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;
    }
}
