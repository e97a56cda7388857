/*
 * Lets an activity hand over its current page state as an AutoSavePageState.
 */
using Warehouse.Business;

namespace LanviTia.Activities {
    internal interface IAutoSaveableActivity {
        AutoSavePageState GetCurrentState();
    }
}
