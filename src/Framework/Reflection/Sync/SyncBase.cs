using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Framework.Reflection.Sync
{
    /// <summary>
    /// Data whose [Sync] properties map to a table row, with property-changed events.
    /// </summary>
    public class SyncBase
    {
        /// <summary>
        /// Listener of a property change.
        /// </summary>
        public delegate void DlgtPropertyChanged(object InOldValue, object InCurValue);

        private static readonly Dictionary<Type, PropertyInfo[]> syncProperties = new Dictionary<Type, PropertyInfo[]>();

        private readonly Dictionary<string, DlgtPropertyChanged> propertyChanged = new Dictionary<string, DlgtPropertyChanged>();

        /// <summary>
        /// Adds a listener of the property InName.
        /// </summary>
        public void RegisterPropertyChanged(string InName, DlgtPropertyChanged InDlgt)
        {
            propertyChanged.TryGetValue(InName, out DlgtPropertyChanged dlgt);
            propertyChanged[InName] = dlgt + InDlgt;
        }

        /// <summary>
        /// Removes a listener of the property InName.
        /// </summary>
        public void UnRegisterPropertyChanged(string InName, DlgtPropertyChanged InDlgt)
        {
            if (propertyChanged.TryGetValue(InName, out DlgtPropertyChanged dlgt))
            {
                propertyChanged[InName] = dlgt - InDlgt;
            }
        }

        /// <summary>
        /// Calls the listeners of the property InName.
        /// </summary>
        public void OnPropertyChanged(string InName, object InOldValue, object InCurValue)
        {
            if (propertyChanged.TryGetValue(InName, out DlgtPropertyChanged dlgt) && dlgt != null)
            {
                dlgt(InOldValue, InCurValue);
            }
        }

        /// <summary>
        /// Sets the property of Sync index InIndex and raises its change.
        /// </summary>
        public virtual void OnSyncOne(int InIndex, object InValue)
        {
            PropertyInfo property = GetSyncProperties(GetType())[InIndex];
            object oldValue = property.GetValue(this);
            object curValue = ConvertValue(InValue, property.PropertyType);
            property.SetValue(this, curValue);
            OnPropertyChanged(property.Name, oldValue, curValue);
        }

        /// <summary>
        /// The [Sync] properties of InType in index order (cached).
        /// </summary>
        internal static PropertyInfo[] GetSyncProperties(Type InType)
        {
            lock (syncProperties)
            {
                if (!syncProperties.TryGetValue(InType, out PropertyInfo[] result))
                {
                    result = InType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(InProperty => InProperty.IsDefined(typeof(SyncAttribute), true))
                        .OrderBy(InProperty => InProperty.GetCustomAttribute<SyncAttribute>(true).Index)
                        .ToArray();
                    syncProperties.Add(InType, result);
                }
                return result;
            }
        }

        /// <summary>
        /// InValue as InType; null or DBNull gives the type's default.
        /// </summary>
        internal static object ConvertValue(object InValue, Type InType)
        {
            if (InValue == null || InValue is DBNull)
            {
                return InType.IsValueType ? Activator.CreateInstance(InType) : null;
            }
            return Convert.ChangeType(InValue, InType, CultureInfo.InvariantCulture);
        }
    }
}
