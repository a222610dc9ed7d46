/*
 * Chart elements are linked upward through IOwnedElement.Owner. ChartElementHelper.Update wraps
 * the change flags and the property info in a ChartUpdate. It then walks from the element itself
 * up the Owner links and calls ProcessChanging on each IChartElement until one returns true. Both
 * base element classes return false by default, so an update climbs until some element handles it.
 * ChartElementCollection keeps its items' owners in step with its contents and raises an update
 * after each change. The decorator views a typed list as a list of one of its interfaces.
 * BindingPropertiesContainer copies locally set values from one object to another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts.Native;

namespace DevExpress.Xpf.Charts {
    public enum ScaleType {
        Qualitative,
        Numerical,
        DateTime,
        Auto
    }

    public enum ValueLevel {
        Value,
        Low,
        High,
        Open,
        Close
    }

    /// <summary>
    /// A chart element that is a control; it passes updates on to its owner unless it handles them.
    /// </summary>
    public abstract class ChartNotificationElement : Control, IOwnedElement, IChartElement, INotifyPropertyChanged {
        /// <summary>
        /// Set by whatever owns the element, such as ChartElementCollection or
        /// ChangeOwnerAndUpdate.
        /// </summary>
        IOwnedElement owner;

        public event PropertyChangedEventHandler PropertyChanged;

        IOwnedElement IOwnedElement.Owner {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Static with the PropertyChangedCallback signature so it can serve as a metadata
        /// callback; the event carries the dependency property's name.
        /// </summary>
        protected static void RaisePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ChartNotificationElement element = d as ChartNotificationElement;
            if (element != null && element.PropertyChanged != null)
                element.PropertyChanged(element, new PropertyChangedEventArgs(e.Property.Name));
        }

        bool IChartElement.ProcessChanging(ChartUpdate updateInfo) {
            return ProcessChanging(updateInfo);
        }
        /// <summary>
        /// Returning false passes the update on to the owner.
        /// </summary>
        protected virtual bool ProcessChanging(ChartUpdate updateInfo) {
            return false;
        }
    }

    /// <summary>
    /// A chart element with no visual of its own; it passes updates on to its owner unless it handles
    /// them.
    /// </summary>
    public abstract class Chart3DNonVisualElement : FrameworkContentElement, IOwnedElement, IChartElement {
        IOwnedElement owner;

        IOwnedElement IOwnedElement.Owner {
            get { return owner; }
            set { owner = value; }
        }
        internal ViewController Controller {
            // Returns null when no Chart3DControl is found in the owner chain.
            get {
                Chart3DControl chart = ChartElementHelper.GetOwner<Chart3DControl>(this);
                return chart == null ? null : chart.Controller;
            }
        }

        bool IChartElement.ProcessChanging(ChartUpdate updateInfo) {
            return ProcessChanging(updateInfo);
        }
        protected virtual bool ProcessChanging(ChartUpdate updateInfo) {
            return false;
        }
    }
}

namespace DevExpress.Xpf.Charts.Native {
    /// <summary>
    /// The values are separate bits so they can be combined; for example 5 means UpdateLegendItems
    /// and UpdateSeriesBinding together.
    /// </summary>
    [Flags]
    public enum ChartElementChange {
        None = 0,
        UpdateLegendItems = 1,
        ClearDiagramCache = 2,
        UpdateSeriesBinding = 4
    }

    public interface IOwnedElement {
        IOwnedElement Owner { get; set; }
    }

    interface IChartElement : IOwnedElement {
        bool ProcessChanging(ChartUpdate updateInfo);
    }

    public class ViewController {
    }

    public class PropertyUpdateInfo {
        readonly object element;
        readonly string propertyName;

        public PropertyUpdateInfo(object element, string propertyName) {
            this.element = element;
            this.propertyName = propertyName;
        }

        public object Element { get { return element; } }
        public string PropertyName { get { return propertyName; } }
    }

    public class ChartUpdate {
        readonly ChartElementChange change;
        readonly PropertyUpdateInfo updateInfo;

        public ChartUpdate(ChartElementChange change, PropertyUpdateInfo updateInfo) {
            this.change = change;
            this.updateInfo = updateInfo;
        }

        public ChartElementChange Change { get { return change; } }
        public PropertyUpdateInfo UpdateInfo { get { return updateInfo; } }
    }

    public static class ChartElementHelper {
        public static T GetOwner<T>(IOwnedElement element) where T : class {
            // The search starts at the owner, not at the element itself. For a legend in
            // chart.Legends, the first step reaches the collection and the second reaches the
            // chart.
            for (IOwnedElement owner = element.Owner; owner != null; owner = owner.Owner) {
                T result = owner as T;
                if (result != null)
                    return result;
            }
            return null;
        }
        public static void Update(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Update(d, e, ChartElementChange.None);
        }
        public static void UpdateLegendItems(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Update(d, e, ChartElementChange.UpdateLegendItems);
        }
        public static void UpdateWithClearDiagramCache(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Update(d, e, ChartElementChange.ClearDiagramCache);
        }
        public static void Update(DependencyObject d, DependencyPropertyChangedEventArgs e, ChartElementChange change) {
            Update(d, new PropertyUpdateInfo(d, e.Property.Name), change);
        }
        /// <summary>
        /// Hands the update up the owner chain, starting at the element itself, until an element
        /// handles it.
        /// </summary>
        public static void Update(object element, PropertyUpdateInfo updateInfo, ChartElementChange change) {
            ChartUpdate update = new ChartUpdate(change, updateInfo);
            // Links that are not IChartElement are skipped but still followed upward.
            for (IOwnedElement current = element as IOwnedElement; current != null; current = current.Owner) {
                IChartElement chartElement = current as IChartElement;
                if (chartElement != null && chartElement.ProcessChanging(update))
                    return;
            }
        }
        /// <summary>
        /// The old value is detached before the new one is attached, and only then does the update
        /// start at d.
        /// </summary>
        public static void ChangeOwnerAndUpdate(DependencyObject d, DependencyPropertyChangedEventArgs e, ChartElementChange change) {
            IOwnedElement oldElement = e.OldValue as IOwnedElement;
            if (oldElement != null)
                oldElement.Owner = null;
            IOwnedElement newElement = e.NewValue as IOwnedElement;
            if (newElement != null)
                newElement.Owner = d as IOwnedElement;
            Update(d, e, change);
        }
    }

    /// <summary>
    /// Owns its items and reports every change up the owner chain.
    /// </summary>
    public class ChartElementCollection<T> : ObservableCollection<T>, IOwnedElement where T : class {
        IOwnedElement owner;

        IOwnedElement IOwnedElement.Owner {
            get { return owner; }
            set { owner = value; }
        }
        /// <summary>
        /// By default every collection change reloads the series, adding or removing a legend
        /// included.
        /// </summary>
        protected virtual ChartElementChange Change { get { return ChartElementChange.UpdateSeriesBinding; } }

        /// <summary>
        /// A Reset notification carries no OldItems, so owners are cleared here before the base
        /// class empties the list.
        /// </summary>
        protected override void ClearItems() {
            foreach (T item in this)
                SetOwner(item, null);
            base.ClearItems();
        }
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            if (e.OldItems != null)
                foreach (object item in e.OldItems)
                    SetOwner(item, null);
            // Old items are handled before new ones, so an item that appears in both, as in a
            // replace with the same item, ends up owned by this collection.
            if (e.NewItems != null)
                foreach (object item in e.NewItems)
                    SetOwner(item, this);
            base.OnCollectionChanged(e);
            // The update is raised after the base notification, once for every kind of change.
            ChartElementHelper.Update(this, new PropertyUpdateInfo(this, "Items"), Change);
        }
        static void SetOwner(object item, IOwnedElement owner) {
            IOwnedElement element = item as IOwnedElement;
            if (element != null)
                element.Owner = owner;
        }
    }

    /// <summary>
    /// Shows a collection of elements as a list of one of their interfaces, without a copy.
    /// </summary>
    public class ChartElementCollectionDecorator<T, TInterface> : IList<TInterface> where T : TInterface {
        readonly IList<T> collection;

        public ChartElementCollectionDecorator(IList<T> collection) {
            this.collection = collection;
        }

        public TInterface this[int index] {
            get { return collection[index]; }
            set { collection[index] = (T)value; }
        }
        public int Count { get { return collection.Count; } }
        public bool IsReadOnly { get { return collection.IsReadOnly; } }

        public void Add(TInterface item) {
            collection.Add((T)item);
        }
        public void Clear() {
            collection.Clear();
        }
        public bool Contains(TInterface item) {
            // The type check runs before the cast, so an item that is not a T gives false instead
            // of an exception.
            return item is T && collection.Contains((T)item);
        }
        public void CopyTo(TInterface[] array, int arrayIndex) {
            foreach (T item in collection)
                array[arrayIndex++] = item;
        }
        public IEnumerator<TInterface> GetEnumerator() {
            // Items are read lazily from the live collection, not from a copy.
            foreach (T item in collection)
                yield return item;
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        public int IndexOf(TInterface item) {
            return item is T ? collection.IndexOf((T)item) : -1;
        }
        public void Insert(int index, TInterface item) {
            collection.Insert(index, (T)item);
        }
        public bool Remove(TInterface item) {
            return item is T && collection.Remove((T)item);
        }
        public void RemoveAt(int index) {
            collection.RemoveAt(index);
        }
    }

    public static class BindingPropertiesContainer<T> where T : DependencyObject {
        /// <summary>
        /// Copies every value set locally on source, except read-only ones, onto target.
        /// </summary>
        public static void Apply(T source, T target) {
            // The enumerator yields only values set locally on source, not defaults or inherited
            // values.
            LocalValueEnumerator values = source.GetLocalValueEnumerator();
            while (values.MoveNext()) {
                // Read-only properties are skipped because SetValue throws for them.
                if (!values.Current.Property.ReadOnly)
                    target.SetValue(values.Current.Property, values.Current.Value);
            }
        }
    }
}
