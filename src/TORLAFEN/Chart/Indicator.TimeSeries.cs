/*
 * Describes and registers the chart's time series types. TimeSeriesAttribute marks a series class
 * with its names, category and scales. From that class's read-write string, enum and value-type
 * properties it builds a formula signature of the form ShortName(params), a description of default
 * values and a sample call, caching the signature per type. TimeSeriesFactory is one shared
 * registry that scans assemblies for concrete TimeSeriesBase subclasses carrying exactly one
 * attribute and keeps them in a sorted list. It filters them for listing, finds types by name and
 * creates instances, trying ChartConfig's default series properties first; registering a type from
 * another assembly replaces an entry with the same key and raises IndicatorListChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Collections;
using System.Runtime.CompilerServices;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.Indicators;
using TORLAFEN.Chart.BaseSeries;

namespace TORLAFEN.Chart
{
   [AttributeUsage(AttributeTargets.Class)]
   public sealed class TimeSeriesAttribute : Attribute
   {      
      /// <summary>
      /// Set by TimeSeriesFactory.Register to the class the attribute was found on; the attribute
      /// constructor leaves it null, and KeyName, IsSourceSeries and the factory all read it.
      /// </summary>
      internal Type _TimeSeriesType;
      public Type TimeSeriesType { get { return this._TimeSeriesType; } }
      /// <summary>
      /// Registry key, e.g. "TORLAFEN|Simple Moving Average" for built-in types and "CUSTOM|..." for
      /// types from other assemblies, so a custom type never collides with a built-in one of the
      /// same name.
      /// </summary>
      internal string KeyName { get { return (this._TimeSeriesType.Assembly == typeof(Indicator).Assembly ? "TORLAFEN" : "CUSTOM") + "|" + this.Name; } }
      public readonly string Name, ShortName, Category;      
      public readonly AreaScale ResultScale;
      /// <summary>
      /// Kind of area a source series must be in; it stays Any unless it is set as a named
      /// argument, as OnBalanceVolume does with Stock.
      /// </summary>
      public AreaScale SourceScale = AreaScale.Any;
      public string SourceCategories;

      #region Constructor
      public TimeSeriesAttribute(string Name, string ShortName, string Category, AreaScale ResultAreaScale)
      {         
         this.Name = Name;
         this.Category = Category;         
         this.ResultScale = ResultAreaScale;
         this.ShortName = ShortName;
      }
      #endregion
      /// <summary>
      /// True for HistoryTimeSeries and its subclasses, which get no formula description.
      /// </summary>
      internal bool IsSourceSeries { get { return this._TimeSeriesType == typeof(HistoryTimeSeries) || this._TimeSeriesType.IsSubclassOf(typeof(HistoryTimeSeries)); } }

      /// <summary>
      /// Shared by all attributes and keyed by the type's full name; each entry holds the signature
      /// text and the properties that appear in it.
      /// </summary>
      private static Dictionary<string, KeyValuePair<string, List<PropertyInfo>>> _CachedFunctionDefinition = new Dictionary<string, KeyValuePair<string, List<PropertyInfo>>>();
      /// <summary>
      /// Any type may be passed, but the text always starts with this attribute's ShortName. The
      /// properties behind the parameters are appended to lstProperties in signature order, and the
      /// caller's list is only ever added to.
      /// </summary>
      public string FunctionDefinition(Type _TimeSeriesType, List<PropertyInfo> lstProperties)
      {
         KeyValuePair<string, List<PropertyInfo>> kvpCachedData;
         if (_CachedFunctionDefinition.TryGetValue(_TimeSeriesType.FullName, out kvpCachedData))
         {
            // On a cache hit the stored properties are added to the caller's list, so callers get
            // the same list with or without the cache.
            lstProperties.AddRange(kvpCachedData.Value);
            return kvpCachedData.Key;
         }
         string sParameters = string.Empty;
         List<string> lstParameterNames = new List<string>();
         List<string> lstNames = new List<string>();

         List<PropertyInfo> pList = new List<PropertyInfo>(_TimeSeriesType.GetProperties(BindingFlags.Public | BindingFlags.Instance));

         // Properties are scanned from the end of the array GetProperties returns, and the
         // signature lists them in that reversed order.
         for (int i = pList.Count - 1; i >= 0; i--)
         {
            PropertyInfo pi = pList[i];
            // The two properties named by these Tools constants are never parameters.
            if (pi.Name == Tools.DisplacementProperty || pi.Name == Tools.TickByTickUpdateProperty) continue;
            // Only properties with both a getter and a setter whose type is string, enum or a
            // value type can become parameters.
            if (pi.GetSetMethod() == null || pi.GetGetMethod() == null) continue;
            if (pi.PropertyType == typeof(string) || pi.PropertyType.IsEnum || pi.PropertyType.IsValueType)
            {
               // A property name already taken is skipped, so each property name gives at most one
               // parameter.
               if (lstParameterNames.IndexOf(pi.Name) > -1) continue;
               if (!isBrowsable(_TimeSeriesType, pi.Name)) continue;

               object[] oAttributes = pi.GetCustomAttributes(true);
               bool IsVisible = true;
               string sDescription = string.Empty;
               string sName = pi.Name;
               string sCategory = "misc.";

               foreach (Attribute at in oAttributes)
               {
                  if (at is DisplayNameAttribute)
                  {
                     sName = (at as DisplayNameAttribute).DisplayName;
                  }
                  else if (at is DescriptionAttribute)
                  {
                     sDescription = (at as DescriptionAttribute).Description;
                  }
                  else if (at is CategoryAttribute)
                  {
                     sCategory = (at as CategoryAttribute).Category;
                     // Properties in the Appearance, general or alert categories stay out of the
                     // signature, though their display name or description may already have been
                     // read.
                     IsVisible &= sCategory != CategoryAttribute.Appearance.Category && sCategory != Tools.GeneralCategory && sCategory != Tools.ShowAlertsCategory;
                  }
               }

               if (IsVisible)
               {
                  if (!string.IsNullOrEmpty(sParameters)) sParameters += ", ";
                  // Display names containing a comma or semicolon are quoted so they cannot be
                  // read as separators.
                  if (sName.Contains(",") || sName.Contains(";")) sName = "\"" + sName + "\"";
                  // A display name that is already used gets its category added, e.g. a second
                  // Period with no CategoryAttribute becomes Period (misc.).
                  if (lstNames.IndexOf(sName) > -1)
                     sName = sName + " (" + sCategory + ")";
                  sParameters += sName;
                  lstParameterNames.Add(pi.Name);
                  lstNames.Add(sName);

                  lstProperties.Add(pi);

               }
            }
         }

         // The cache keeps its own copy of the property list, so later changes to the caller's
         // list do not reach it.
         kvpCachedData = new KeyValuePair<string, List<PropertyInfo>>(string.Format("{0}({1})"
            , this.ShortName
            , sParameters), new List<PropertyInfo>(lstProperties));
         _CachedFunctionDefinition[_TimeSeriesType.FullName] = kvpCachedData;
         return kvpCachedData.Key;
      }

      /// <summary>
      /// Returns true unless a property of that name has a BrowsableAttribute with Browsable false.
      /// No attribute means browsable, and with several matches the one checked last wins.
      /// </summary>
      public static bool isBrowsable(Type t, string sName)
      {
         bool result = true;
         PropertyInfo[] properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
         for (int index = properties.Length - 1; index >= 0; index--)
         {
            PropertyInfo pi = properties[index];
            if (pi.Name == sName)
            {
               object[] attrs = pi.GetCustomAttributes(typeof(BrowsableAttribute), false);
               foreach (BrowsableAttribute at in attrs)
               {
                  result = at.Browsable;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Built lazily on first access and then kept, since CreateFormulaDescription only runs while
      /// the text is empty or was built for another type.
      /// </summary>
      public string FormulaDescription { get { CreateFormulaDescription(); return _FormulaDescription; } }
      private void CreateFormulaDescription()
      {
         // Source series are never described, so FormulaDescription, Example and Subseries keep
         // their last values, which start empty.
         if (!IsSourceSeries)
            CreateFormulaDescription(this.TimeSeriesType);
      }

      private void CreateFormulaDescription(Type TimeSeriesType)
      {
         // Rebuilds only when nothing is built yet or another type was described last; a
         // GetSubseries call for another type therefore replaces the text built for
         // TimeSeriesType.
         if (string.IsNullOrEmpty(_FormulaDescription) || _DescribedType != TimeSeriesType)
         {
            List<PropertyInfo> lstProperties = new List<PropertyInfo>();
            this.FunctionDefinition(TimeSeriesType, lstProperties);
            // A fresh instance supplies the default parameter values and the names of the
            // sub-series values.
            Indicator indicator = Activator.CreateInstance(TimeSeriesType) as Indicator;
            string sDefault = string.Empty;
            // Walks backwards and prepends each entry, so the text keeps signature order, and
            // stops at the Input property. Only parameters after Input are listed: for Input, A, B
            // with values 1 and 2 this gives A=1, B=2.
            for (int i = lstProperties.Count - 1; i >= 0; i--)
            {
               PropertyInfo pi = lstProperties[i];
               if (lstProperties[i].Name == "Input")
                  break;
               sDefault = pi.Name + "=" + pi.GetValue(indicator, null).ToString() + ", " + sDefault;
            }
            // Drops the trailing comma and space.
            if (!string.IsNullOrEmpty(sDefault)) sDefault = sDefault.Substring(0, sDefault.Length - 2);

            string sYNames = "\nOutput: ";
            int iCountY = 0;
            _Subseries.Clear();
            foreach (DataSeries dsY in indicator.SubSeries)
            {
               for (int i = 0; i < dsY.CountY; i++)
               {
                  sYNames += dsY.YValueNames[i] + ", ";
                  iCountY++;
                  _Subseries.Add(dsY.YValueNames[i]);
               }
            }
            // Output names are shown only when there are two or more values; with a single value
            // the Output part is left out.
            if (iCountY > 1)
            {
               sYNames = sYNames.Substring(0, sYNames.Length - 2);
            }
            else sYNames = string.Empty;
            // Example: Name, then Default: A=1, B=2, then Output: Upper, Lower on separate lines.
            _FormulaDescription = string.Format("{0}\nDefault: {1}{2}", this.Name, sDefault, sYNames);
            this._Example = this.GenerateCall(indicator);
            _DescribedType = TimeSeriesType;
         }
      }

      /// <summary>
      /// Last built description, example and output names plus the type they describe;
      /// FormulaDescription, Example, Subseries and GetSubseries all share them.
      /// </summary>
      string _FormulaDescription = string.Empty, _Example = string.Empty;
      Type _DescribedType;
      List<string> _Subseries = new List<string>();
      public string Example { get { CreateFormulaDescription(); return _Example; } }
      public IList<string> Subseries { get { CreateFormulaDescription(); return _Subseries; } }
      /// <summary>
      /// Describes the given type instead of TimeSeriesType and returns the same list object
      /// Subseries returns, which the next rebuild clears and refills.
      /// </summary>
      public List<string> GetSubseries(Type type)
      {
         CreateFormulaDescription(type);
         return _Subseries;
      }

      /// <summary>
      /// Writes a call using the indicator's current values in signature order. Input stays the
      /// word Input, strings are quoted and enum values get their type name in front, e.g. value
      /// Simple of enum Mode becomes Mode.Simple.
      /// </summary>
      public string GenerateCall(Indicator indicator)
      {
         string sResult = string.Empty;

         List<PropertyInfo> lstProperties = new List<PropertyInfo>();
         this.FunctionDefinition(indicator.GetType(), lstProperties);

         sResult = this.ShortName + "(";
         for (int i = 0; i < lstProperties.Count; i++)
         {
            PropertyInfo pi = lstProperties[i];
            object o = pi.GetValue(indicator, null);
            string value = o.ToString();
            if (pi.Name == "Input")
            {
               sResult += "Input";
            }
            else
            {
               if (o is string) value = "\"" + value + "\"";
               else if (o.GetType().IsEnum) value = o.GetType().Name + "." + value;

               sResult += value;
            }
            if (i < lstProperties.Count - 1) sResult += ", ";
         }
         sResult += ")";
         return sResult;
      }

      /// <summary>
      /// Category|Name, e.g. Moving Averages|Simple Moving Average.
      /// </summary>
      public override string ToString()
      {
         return this.Category + "|" + this.Name;
      }
   }

   public sealed class TimeSeriesFactory
   {
      /// <summary>
      /// All registered attributes in key order. Built-in entries in the third-party category are
      /// left out while custom indicators are disabled.
      /// </summary>
      public IEnumerable<TimeSeriesAttribute> Definitions
      {
         get
         {
            foreach (TimeSeriesAttribute def in this.m_List.Values)
            {
               if (def.Category == IndicatorCategories.ThirdParty && def._TimeSeriesType.Assembly == typeof(Indicator).Assembly && !IndicatorCategories.CustomIndicatorEnabled)
                  continue;
               yield return def;
            }
         }
      }

      /// <summary>
      /// The single instance, built when the class is first used; its constructor registers the
      /// executing and entry assemblies.
      /// </summary>
      private static TimeSeriesFactory m_Factory = new TimeSeriesFactory();

      public IEnumerable<TimeSeriesAttribute> CategorizedIndicators { get { return GetCategorizedIndicators(false); } }
      public IEnumerable<TimeSeriesAttribute> CustomCategorizedIndicators { get { return GetCategorizedIndicators(true); } }

      /// <summary>
      /// Only Indicator subclasses count, and VolumeSeries is left out. With justCustom, only types
      /// from outside the assembly that defines Indicator are kept.
      /// </summary>
      private List<TimeSeriesAttribute> GetCategorizedIndicators(bool justCustom)
      {
         List<TimeSeriesAttribute> result = new List<TimeSeriesAttribute>();
         foreach (TimeSeriesAttribute tsa in this.Definitions)
         {
            if (tsa._TimeSeriesType.IsSubclassOf(typeof(Indicator)) && tsa._TimeSeriesType != typeof(VolumeSeries))
            {
               if (!justCustom || (tsa._TimeSeriesType.Assembly != typeof(Indicator).Assembly))
                  result.Add(tsa);
            }
         }
         return result;
      }

      public static TimeSeriesFactory Factory { get { return TimeSeriesFactory.m_Factory; } }
      /// <summary>
      /// Keyed by TimeSeriesAttribute.KeyName, so enumeration runs in key order and CUSTOM entries
      /// come before TORLAFEN ones.
      /// </summary>
      private SortedList<string, TimeSeriesAttribute> m_List = new SortedList<string, TimeSeriesAttribute>();

      private TimeSeriesFactory()
      {         
         RegisterAssembly(Assembly.GetExecutingAssembly());
         // GetEntryAssembly can return null, e.g. when the process was started from unmanaged
         // code; RegisterAssembly then does nothing.
         RegisterAssembly(Assembly.GetEntryAssembly());
      }
      public void RegisterAssembly(Assembly assembly)
      {
         if (assembly == null)
            return;
         Type[] types = assembly.GetTypes();
         foreach (Type t in types)
         {
            if (t.IsSubclassOf(typeof(TimeSeriesBase)) && !t.IsAbstract)
            {
               this.Register(t);
            }
         }
      }
      /// <summary>
      /// Returns null for an attribute the factory never registered, since its type is then unset.
      /// </summary>
      public TimeSeriesBase Create(TimeSeriesAttribute attribute)
      {
         Type t = attribute._TimeSeriesType;
         if (t == null)
            return null;
            return this.Create(t);
      }
      public Type FindType(string Name)
      {
         return FindType(Name, false);
      }
      /// <summary>
      /// Matches either the class name or full name or, with byShortName, the ShortName ignoring
      /// case. The first match in key order wins and null means none; entries hidden by Definitions
      /// are never found.
      /// </summary>
      public Type FindType(string Name, bool byShortName )
      {         
         foreach (TimeSeriesAttribute att in this.Definitions)
         {
            if ((!byShortName && (att._TimeSeriesType.Name == Name || att._TimeSeriesType.FullName == Name)) ||
               (byShortName && att.ShortName.ToLower() == Name.ToLower()))
               return att._TimeSeriesType;
         }
         return null;
      }
      public TimeSeriesBase Create(Type type)
      {
         if (type.IsSubclassOf(typeof(TimeSeriesBase)))
         {
            // When Load returns null, a new instance is made with the parameterless constructor.
            TimeSeriesBase result = ChartConfig.Instance.DefaultSeriesProperties.Load(type);
            if (result == null)
            {
               result = Activator.CreateInstance(type) as TORLAFEN.Chart.TimeSeriesBase;
            }
            return result;
         }
         else return null;
      }

      /// <summary>
      /// Handlers for IndicatorListChanged; add and remove are synchronized, and handlers receive
      /// the changed attribute as sender and null as the event args.
      /// </summary>
      private EventHandler el;
      public event EventHandler IndicatorListChanged
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add { el += value; }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove { el -= value; }
      }
      public void Register(Type type)
      {
         if (type.IsSubclassOf(typeof(TimeSeriesBase)))
         {
            object[] values = type.GetCustomAttributes(typeof(TimeSeriesAttribute), true);
            // Types without exactly one TimeSeriesAttribute, inherited ones included, are skipped
            // without error.
            if (values.GetLength(0) == 1)
            {
               TimeSeriesAttribute att = values[0] as TimeSeriesAttribute;
               // KeyName reads the type field, so it is set before the key is built.
               att._TimeSeriesType = type;
               bool fireEvent = false;
               // A type from another assembly replaces any entry with the same key and raises
               // IndicatorListChanged; a built-in type is only added.
               if (type.Assembly != typeof(Indicator).Assembly)
               {
                  this.m_List.Remove(att.KeyName);                  
                  fireEvent = true;
               }

               m_List.Add(att.KeyName, att);
               if (fireEvent && el != null)
                  el(att, null);
            }
         }
         else
         {
            throw new Exception("TimeSeries should be inherited from TimeSeriesBase" + " (" + type.FullName + ")");
         }
      }

      /// <summary>
      /// Removes the first entry whose type has this full name and raises IndicatorListChanged; an
      /// unknown name changes nothing and raises nothing.
      /// </summary>
      public void Unregister(string sType)
      {         
         for (int index = 0; index < m_List.Count; index++)
         {
            TimeSeriesAttribute att = m_List.Values[index];
            if (att._TimeSeriesType.FullName == sType)
            {
               this.m_List.RemoveAt(index);
               if (el != null)
                  el(att, null);
               break;
            }
         }
      }
   }
}
