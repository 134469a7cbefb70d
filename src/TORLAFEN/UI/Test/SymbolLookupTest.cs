/*
 * Wires the generic lookup text box, list and drop-down view types to a simple TestObj row type.
 * The provider answers every search synchronously with the same three fixed objects through the
 * callback it was given.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI.Test
{
    public class SymbolLookupTest : LookupTextBox<TestObj, LookupSymbolListTest, LookupSymbolDropDownViewTest>
    {
        public SymbolLookupTest() : base(new LookupProviderTest())
        {
        }
    }

    public class LookupSymbolDropDownViewTest : ExtView<TestObj>
    {
        public LookupSymbolDropDownViewTest()
        {
            // Columns are bound by property name through nameof, so renaming a TestObj property
            // keeps the bindings in step.
            AddColumns(new Column<int>(nameof(TestObj.MyProperty)),
              new Column<int>(nameof(TestObj.MyProperty1)),
              new Column<string>(nameof(TestObj.MyProperty2))
              );
        }
    }

    public class LookupSymbolListTest : BaseExtList<TestObj>
    {
        public LookupSymbolListTest() 
        {
        }
    }
    public class LookupSymbolDropDownListViewTest : ExtListView<TestObj, LookupSymbolListTest, LookupSymbolDropDownViewTest>
    {
        public LookupSymbolDropDownListViewTest()
        {
        }
    }

    public class TestObj
    {
        public int MyProperty { get; set; }
        public int MyProperty1 { get; set; }
        public string MyProperty2 { get; set; }

        /// <summary>
        /// Any code that formats a TestObj as text shows MyProperty2.
        /// </summary>
        public override string ToString()
        {
            return MyProperty2;
        }
    }

    class LookupProviderTest : ILookupProvider<TestObj>
    {
        private Action<IEnumerable<TestObj>> _lookupResultAvailable;

        /// <summary>
        /// searchText is ignored, and the callback is invoked synchronously. SetLookupCallback must
        /// be called first, or invoking the null delegate throws NullReferenceException.
        /// </summary>
        public void RequireLookup(string searchText)
        {
            TestObj[] testList = new TestObj[]
            {
                new TestObj(){MyProperty = 1,MyProperty1 = 2, MyProperty2= "asdfsdfgdfhg"},
                new TestObj(){MyProperty = 1,MyProperty1 = 2, MyProperty2= "dfhgfgjgh"},
                new TestObj(){MyProperty = 1,MyProperty1 = 2, MyProperty2= "ghjkhjkljkl;"},
            };
            _lookupResultAvailable(testList);
        }
 
        /// <summary>
        /// Nothing to cancel, since results are already delivered within RequireLookup.
        /// </summary>
        public void StopRequireLookup()
        {
           
        }
 
        public void SetLookupCallback(Action<IEnumerable<TestObj>> lookupResultAvailableCallback)
        {
            _lookupResultAvailable = lookupResultAvailableCallback;
        }
    }
}
