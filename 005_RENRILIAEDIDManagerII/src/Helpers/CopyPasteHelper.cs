/*
 * Holds copy-and-paste state: the kind of the most recent copy and the input, output or EDID that
 * was copied.
 */
using System.Runtime.CompilerServices;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.EDIDManager.II.Contracts.IO;
using RENRILIA.EDIDManager.II.Factory;

namespace RENRILIA.EDIDManager.II.Helpers
{
	public class CopyPasteHelper
	{
		#region Properties
		public CopyType RecentCopyType { get; set; }
		
		public IEDIDInputVM InputCopy { get; set; }
		
		public IEDIDOutputVM OutputCopy { get; set; }
		
		/// <summary>
		/// Built by the factory from an empty string before any copy takes place.
		/// </summary>
		public IEDIDVM CopiedEDIDFile { get; set; } = EDIDVMFactory.CreateEDIDVM("");

		#endregion
	}
}
