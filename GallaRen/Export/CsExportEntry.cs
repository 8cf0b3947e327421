/*
 * Pairs a column header with the value written under it in a manually exported CSV line.
 */
namespace GallaRen.Export
{
	public class CsExportEntry
	{
		public string Header { get; set; }
		public object Value { get; set; }

		public CsExportEntry(string Header, object Value) {
			this.Header = Header;
			this.Value = Value;
		}
	}
}
