/*
 * Adds start, pause and stop calls, each taking an int operation, and a completion event to a view
 * element.
 */
using System;

namespace trashGame.Views
{
    public interface ISingleOperationElement: IViewElement
    {
        event EventHandler OperationCompletedEvent;
        void StartOperation(int oper);
        void PauseOperation(int oper);
        void StopOperation(int oper);
    }
}
