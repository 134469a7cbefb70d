/*
 * Tests the loss rules against a grid of parameter values on a TestTotalBalance, one combination
 * per idle cycle. The constructor initialises each enabled parameter and multiplies their value
 * counts into Steps. Run hooks Application.Idle, and each idle call posts DoStep to the UI thread.
 * DoStep tests every enabled rule and raises Triggered with an AutoLiqResult snapshot. It then
 * advances the parameters like an odometer. Finished is raised once the last combination has run,
 * or when Stop is called.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    public class TestSuit
    {
        private TestTotalBalance _testBalance = new TestTotalBalance();
        private IEnumerable<DailyLossRule> _rules;

        public event EventHandler Stepped;
        public event EventHandler Finished;
        public event TriggerHandler Triggered;

        public readonly List<AutoLiqParam> Params = new List<AutoLiqParam>();
        public readonly int Steps;
        public bool Running;

        public TestSuit(IEnumerable<AutoLiqParam> pars, IEnumerable<DailyLossRule> rules)
        {
            _rules = rules;
            // Steps is the product of the counts. For example, parameters with 4 and 3 values give
            // 12 combinations.
            Steps = 1;
            foreach (AutoLiqParam param in pars)
            {
                if (param.Enabled)
                {
                    int steps = param.Init(_testBalance);
                    // A parameter with a count of zero or less is left out, but Init has already
                    // set its Value to Start.
                    if (steps > 0)
                    {
                        Steps *= steps;
                        Params.Add(param);
                    }
                }
            }
        }

        public void Run()
        {
            if (Params.Count > 0)
            {
                Running = true;
                Application.Idle += Application_Idle;
            }
            else
                RaiseFinished();
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // The step is posted through BeginInvoke. Idle fires again after each message, so the
            // sweep keeps going while the UI is otherwise quiet.
            Singleton<InvokeControl>.Instance.BeginInvoke(new SimpleDelegate(DoStep));
        }

        private bool IsNoFilter(Filter<TotalBalance> filter)
        {
            return filter.ToString() == "(*)";
        }

        private void DoStep()
        {
            foreach (DailyLossRule rule in _rules)
                if (rule.Enabled && rule.Condition.CreateFilter().Test(_testBalance))
                    RaiseTriggered(new AutoLiqResult(this, Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action)));

            int i;
            // The last parameter changes fastest. Example: with A {0,1} and B {0,1,2}, B runs
            // 0,1,2, then wraps to 0 while A moves to 1. If every parameter wraps, i ends at -1,
            // meaning all combinations are done.
            for (i = Params.Count - 1; i >= 0; i--)
            {
                if (!Params[i].DoStep())
                {
                    RaiseStepped();
                    break;
                }
            }
            if (i == -1)
                RaiseFinished();
        }

        private void RaiseTriggered(AutoLiqResult result)
        {
            if (Triggered != null)
                Triggered(this, result);
        }

        private void RaiseStepped()
        {
            if (Stepped != null)
                Stepped(this, null);
        }

        private void RaiseFinished()
        {
            // Unsubscribing stops further steps from being posted. Stop uses the same path.
            Application.Idle -= Application_Idle;
            Running = false;
            if (Finished != null)
                Finished(this, null);
        }

        internal void Stop()
        {
            RaiseFinished();
        }
    }
}
