/*
 * Holds custom legend items and reports ChartElementChange.UpdateLegendItems as its change kind,
 * with everything else inherited from ChartElementCollection.
 */
using DevExpress.Xpf.Charts.Native;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Utils.Serializing.Helpers;
namespace DevExpress.Xpf.Charts {
	public class CustomLegendItemCollection : ChartElementCollection<CustomLegendItem> {
		protected override ChartElementChange Change { get { return ChartElementChange.UpdateLegendItems; } }
		public CustomLegendItemCollection() : base() { }
	}
}
