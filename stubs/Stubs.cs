// Stand-in for the outside utility library whose namespaces the chart code names. It holds only the
// members that code calls; the serializer that would read the recorded handlers is not part of it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Utils.Serializing.Helpers;

namespace DevExpress.Utils {
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DXBrowsableAttribute : Attribute {
        readonly bool browsable;

        public DXBrowsableAttribute(bool browsable) {
            this.browsable = browsable;
        }

        public bool Browsable { get { return browsable; } }
    }
}

namespace DevExpress.Utils.Serializing {
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XtraSerializablePropertyAttribute : Attribute {
    }
}

namespace DevExpress.Utils.Serializing.Helpers {
    /// <summary>
    /// Collects the extra properties a handler marks as serializable.
    /// </summary>
    public class CustomGetSerializablePropertiesEventArgs : EventArgs {
        readonly List<DependencyProperty> properties = new List<DependencyProperty>();

        public void SetPropertySerializable(DependencyProperty property) {
            properties.Add(property);
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization {
    public delegate void CustomGetSerializablePropertiesEventHandler(object sender, CustomGetSerializablePropertiesEventArgs e);

    public static class DXSerializer {
        static readonly ConditionalWeakTable<DependencyObject, CustomGetSerializablePropertiesEventHandler> handlers =
            new ConditionalWeakTable<DependencyObject, CustomGetSerializablePropertiesEventHandler>();

        public static void AddCustomGetSerializablePropertiesHandler(DependencyObject d, CustomGetSerializablePropertiesEventHandler handler) {
            handlers.Add(d, handler);
        }
    }
}

namespace DevExpress.Xpf.Utils {
    public static class DependencyPropertyManager {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata) {
            return DependencyProperty.Register(name, propertyType, ownerType, typeMetadata);
        }
    }
}
