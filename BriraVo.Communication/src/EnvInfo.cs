using System;

namespace BriraVo.Communication
{
    /// <summary>
    /// Encloses type information about the environment from which this module was instantiated.
    /// </summary> 
	/// <remarks>
	/// NOTE: EnvInfo must be static or singleton, but if static, it must be declared in its own file!
	/// </remarks>
	public class EnvInfo
	{
		/// <summary>
		/// Platform OS.
		/// </summary>
		public enum PlatformOS
		{
			Windows = 1,
			WinCE = 2,
			Linux = 3, // Linux which is not Android is not supported
			Unix = 4,
			OSX = 5,
			Android = 6,
			Other = 255
		}

		/// <summary>
		/// Indicates whether the invoking environment is running the Mono runtime.
		/// </summary>
		public static readonly bool RunningMono;
		
        /// <summary>
        /// The Platform on which this library is running.
        /// </summary>
		public static readonly PlatformOS Platform;

		/// <summary>
		/// Static initializer to determine the invoking environment.
		/// </summary>
		static EnvInfo()
		{
			// Determine whether the invoking environment is running the Mono runtime.
			// Only the Mono runtime defines the type Mono.Runtime, so a null lookup means some
			// other runtime is in use.
			RunningMono = (Type.GetType("Mono.Runtime") != null);

			// Determine the invoking platform OS.
			switch (Environment.OSVersion.Platform)
			{
				//Operating systems of the Windows platform support the Win32 API that has been the primary interface to the Windows platform operating systems since Windows 95 / Windows NT 3.5.
				case PlatformID.Win32S:
				case PlatformID.Win32Windows:
				case PlatformID.Win32NT:
					{
						Platform = PlatformOS.Windows;
						break;
					}
				case PlatformID.WinCE:
					{
						Platform = PlatformOS.WinCE;
						break;
					}
				// Mono reports Unix on macOS as well, so under Mono only a host with macOS's
				// /System/Library/CoreServices maps to OSX; any other Unix host maps to Unix.
				case PlatformID.Unix:
					{
						if (RunningMono && System.IO.Directory.Exists("/System/Library/CoreServices"))
						{
							Platform = PlatformOS.OSX;
						}
						else
						{
							Platform = PlatformOS.Unix;
						}
						break;
					}
				// Xbox is grouped with Windows.
				case PlatformID.Xbox:
					{
						Platform = PlatformOS.Windows;
						break;
					}
				// The MacOSX platform id is macOS under any runtime.
				case PlatformID.MacOSX:
					{
						Platform = PlatformOS.OSX;
						break;
					}
				// Value 128 is not a member of PlatformID, so it has to be cast; under Mono it
				// maps to Unix and otherwise to Other.
				case (PlatformID)128: //Mono Unix OS code
					{
						if (RunningMono)
						{
							Platform = PlatformOS.Unix;
						}
						else
						{
							Platform = PlatformOS.Other;
						}
						break;
					}
				// Any PlatformID not listed above, including values added later, falls through to
				// Other.
				default:
					{
						Platform = PlatformOS.Other;
						break;
					}
			}
		}
	}
}
