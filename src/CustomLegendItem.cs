/*
 * Defines a legend entry that belongs to no series: it carries its own text, marker template and
 * marker brush, and a change to any of them invokes ChartElementHelper.UpdateLegendItems. Through
 * ILegendVisible it reports itself as neither checked nor checkable, and CreateLegendItem turns
 * its current values into a DefaultLegendItem for a given Legend.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Charts.Localization;
using DevExpress.Xpf.Charts.Native;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Utils.Serializing;
using DevExpress.Utils;
namespace DevExpress.Xpf.Charts {
	public class CustomLegendItem : ChartNotificationElement, ILegendVisible {
		public static readonly DependencyProperty TextProperty;
		public static readonly DependencyProperty MarkerTemplateProperty;
		public static readonly DependencyProperty MarkerBrushProperty;
		static CustomLegendItem() {
			// The default text comes from ChartLocalizer for
			// ChartStringId.CustomLegendItemDefaultText and is read once, when the type is
			// initialized.
			TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CustomLegendItem),
				new PropertyMetadata(ChartLocalizer.GetString(ChartStringId.CustomLegendItemDefaultText), ChartElementHelper.UpdateLegendItems));
			MarkerTemplateProperty = DependencyProperty.Register("MarkerTemplate", typeof(DataTemplate), typeof(CustomLegendItem),
				new PropertyMetadata(null, ChartElementHelper.UpdateLegendItems));
			MarkerBrushProperty = DependencyProperty.Register("MarkerBrush", typeof(Brush), typeof(CustomLegendItem),
				new PropertyMetadata(null, ChartElementHelper.UpdateLegendItems));
			// Connects font property change notification for this type to
			// ChartNotificationElement.RaisePropertyChanged.
			FontPropertiesBinder.AttachPropertiesNotification(typeof(CustomLegendItem), ChartNotificationElement.RaisePropertyChanged);
		}
		[
		DevExpress.Utils.Serializing.XtraSerializableProperty,
		Category("Data"),
		Description("Gets or sets the text displayed by the custom legend item.")
		]
		public string Text {
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		[
		XtraSerializableProperty,
		Category("Presentation"),
		Description("Gets or sets the template used to visualize the custom legend item marker.")
		]
		public DataTemplate MarkerTemplate {
			get { return (DataTemplate)GetValue(MarkerTemplateProperty); }
			set { SetValue(MarkerTemplateProperty, value); }
		}
		[
		XtraSerializableProperty,
		Category("Presentation"),
		Description("Gets or sets the brush used to draw the custom legend item marker.")
		]
		public Brush MarkerBrush {
			get { return (Brush)GetValue(MarkerBrushProperty); }
			set { SetValue(MarkerBrushProperty, value); }
		}
		[
		DXBrowsable(false), 
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CheckedInLegend {
			get { return false; }
			set { }
		}
		/// <summary>
		/// The explicit interface member also returns false, so every ILegendVisible consumer sees
		/// this item as unchecked.
		/// </summary>
		bool ILegendVisible.CheckedInLegend {
			get { return false; }
		}
		public CustomLegendItem() {
			DefaultStyleKey = typeof(CustomLegendItem);
			// Adds CustomPropertiesSerializationUtils.SerializableFontProperties as this
			// instance's custom get-serializable-properties handler in DXSerializer.
			DXSerializer.AddCustomGetSerializablePropertiesHandler(this, new CustomGetSerializablePropertiesEventHandler(CustomPropertiesSerializationUtils.SerializableFontProperties));
		}
		DataTemplate ILegendVisible.LegendMarkerTemplate { get { return MarkerTemplate; } }
		bool ILegendVisible.CheckableInLegend { get { return false; } }
		/// <summary>
		/// Passes this item in two argument positions, along with Text and MarkerBrush as they
		/// stand at call time. The marker template is not passed here and is exposed separately
		/// through ILegendVisible.LegendMarkerTemplate.
		/// </summary>
		internal LegendItem CreateLegendItem(Legend legend) {
			return new DefaultLegendItem(legend, this, this, Text, MarkerBrush);
		}
	}
}
