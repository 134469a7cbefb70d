/*
 * Builds the editable list of sweep parameters from the columns of a new TotalBalanceView, one
 * entry per column. Saved Start, End, Step and Enabled settings are restored from the global
 * config by matching names. The view shows each entry with a checkbox tied to Enabled and with
 * Start, End and Step in the money style.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    public class AutoLiqParamExtList : ExtList<AutoLiqParam>
    {
        public AutoLiqParamExtList() :
            base()
        {
            foreach (IColumn<TotalBalance> column in new TotalBalanceView().Columns)
            {
                AutoLiqParam newOne = new AutoLiqParam(column);
                // Matching is by Name, which holds the column's FullTitle. The saved entry is
                // replaced by the new object, so the config list keeps the object being edited. A
                // column whose field is neither double nor int makes the AutoLiqParam constructor
                // throw, and that exception escapes this constructor.
                AutoLiqParam conf = Global.GlobalConfig.AutoLiqParams.Find(delegate(AutoLiqParam s) { return s.Name == newOne.Name; });
                if (conf != null)
                {
                    newOne.Start = conf.Start;
                    newOne.End = conf.End;
                    newOne.Step = conf.Step;
                    newOne.Enabled = conf.Enabled;
                    Global.GlobalConfig.AutoLiqParams.Remove(conf);
                }
                Add(newOne);
                Global.GlobalConfig.AutoLiqParams.Add(newOne);
            }
        }
    }

    public class AutoLiqTestParamsListView : EditableListView<AutoLiqParam, AutoLiqParamExtList, AutoLiqParamExtView>
    {
        #region Event handling implementation

        /// <summary>
        /// Creates a list view item, checked according to the parameter's Enabled flag.
        /// </summary>
        /// <param name="index">Specifies an index of according item.</param>
        /// <returns>A new item.</returns>
        protected override ListViewItem CreateItem(int index)
        {
            // The check state is set from Enabled before the base class builds the item.
            CheckObject(List[index], List[index].Enabled);
            return base.CreateItem(index);
        }

        /// <summary>
        /// Processes check event of view list.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // Enabled is updated before base handling, so a TestSuit built from this list uses the
            // checkbox state.
            List[ice.Index].Enabled = ice.NewValue == CheckState.Checked;
            base.OnItemCheck(ice);
        }
        #endregion
    }

    public class AutoLiqParamExtView : ExtView<AutoLiqParam>
    {
        private class Column : ExtView<AutoLiqParam>.Column<double>
        {
            public Column(string Title, string Name)
                : base(Title, Singleton<MoneyStyle>.Instance, Name)
            {
            }

            public override string GetString(AutoLiqParam item)
            {
                // For example, 12345 is shown as "12,345".
                return Get(item).ToString("#,0");
            }
        }

        private class StartColumn : Column
        {
            public StartColumn(string Title, string Name)
                : base(Title, Name)
            {
            }

            public override string GetString(AutoLiqParam item)
            {
                return base.GetString(item);
            }
        }
        
        /// <summary>
        /// Column order is ThisColumn, Name, Start, End, Step.
        /// </summary>
        public AutoLiqParamExtView()
            : base(ThisColumn,
                new Column<string>("Name"),
                new StartColumn("Start Value", "Start"),
                new Column("End Value", "End"),
                new Column("Step Value", "Step"))
        {
        }
    }
}
