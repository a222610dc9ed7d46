/*
 * Legend is a control that owns a read-only CustomItems collection and exposes an Items collection
 * that the chart clears and refills. LegendItem holds the text, the marker brush and the marker
 * template for one item. DefaultLegendItem takes its marker template from the series'
 * ILegendVisible. The Native helpers apply a single callback to five font properties for a given
 * owner type and mark those same properties as serializable. ChartLocalizer maps string ids to
 * default texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Charts.Native;
using DevExpress.Utils.Serializing.Helpers;
namespace DevExpress.Xpf.Charts {
	/// <summary>
	/// Shows one item per series that uses it, then its custom items. The chart rebuilds Items.
	/// </summary>
	public class Legend : ChartNotificationElement {
		/// <summary>
		/// The key stays private, so only Legend itself can set the collection.
		/// </summary>
		static readonly DependencyPropertyKey CustomItemsPropertyKey = DependencyProperty.RegisterReadOnly("CustomItems", typeof(CustomLegendItemCollection), typeof(Legend),
			new PropertyMetadata());
		public static readonly DependencyProperty CustomItemsProperty = CustomItemsPropertyKey.DependencyProperty;
		/// <summary>
		/// A plain field, not a dependency property; its contents are replaced by
		/// Chart3DControl.UpdateLegends.
		/// </summary>
		readonly ObservableCollection<LegendItem> items = new ObservableCollection<LegendItem>();
		[
		Category("Elements"),
		Description("Returns the collection of custom legend items.")
		]
		public CustomLegendItemCollection CustomItems {
			get { return (CustomLegendItemCollection)GetValue(CustomItemsProperty); }
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ObservableCollection<LegendItem> Items {
			get { return items; }
		}
		public Legend() {
			DefaultStyleKey = typeof(Legend);
			// Each Legend gets its own collection here instead of a shared default value in the
			// metadata.
			SetValue(CustomItemsPropertyKey, new CustomLegendItemCollection());
			((IOwnedElement)CustomItems).Owner = this;
		}
	}
	public interface ILegendVisible {
		bool CheckedInLegend { get; }
		bool CheckableInLegend { get; }
		DataTemplate LegendMarkerTemplate { get; }
	}
	/// <summary>
	/// What the legend template shows for one item: its marker and its text.
	/// </summary>
	public abstract class LegendItem {
		readonly string text;
		readonly Brush markerBrush;
		readonly DataTemplate markerTemplate;
		protected LegendItem(string text, Brush markerBrush, DataTemplate markerTemplate) {
			this.text = text;
			this.markerBrush = markerBrush;
			this.markerTemplate = markerTemplate;
		}
		public string Text { get { return text; } }
		public Brush MarkerBrush { get { return markerBrush; } }
		public DataTemplate MarkerTemplate { get { return markerTemplate; } }
	}
	public class DefaultLegendItem : LegendItem {
		public DefaultLegendItem(Legend legend, ILegendVisible legendVisible, object representedElement, string text, Brush markerBrush)
			: base(text, markerBrush, legendVisible.LegendMarkerTemplate) {
		}
	}
}
namespace DevExpress.Xpf.Charts.Native {
	public static class FontPropertiesBinder {
		public static void AttachPropertiesNotification(Type ownerType, PropertyChangedCallback callback) {
			// WPF lets OverrideMetadata run only once per property and owner type, so calling this
			// twice for one type throws.
			foreach (DependencyProperty property in CustomPropertiesSerializationUtils.FontProperties)
				property.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(callback));
		}
	}
	public static class CustomPropertiesSerializationUtils {
		internal static readonly DependencyProperty[] FontProperties = { Control.FontFamilyProperty, Control.FontSizeProperty,
			Control.FontStyleProperty, Control.FontWeightProperty, Control.FontStretchProperty };
		public static void SerializableFontProperties(object sender, CustomGetSerializablePropertiesEventArgs e) {
			foreach (DependencyProperty property in FontProperties)
				e.SetPropertySerializable(property);
		}
	}
}
namespace DevExpress.Xpf.Charts.Localization {
	public enum ChartStringId {
		CustomLegendItemDefaultText
	}
	public static class ChartLocalizer {
		static readonly Dictionary<ChartStringId, string> defaultStrings = new Dictionary<ChartStringId, string> {
			{ ChartStringId.CustomLegendItemDefaultText, "Custom Legend Item" }
		};
		public static string GetString(ChartStringId id) {
			// The indexer throws KeyNotFoundException for an id that has no entry here.
			return defaultStrings[id];
		}
	}
}
