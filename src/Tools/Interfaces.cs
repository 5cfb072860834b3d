/*
 * Shared Tools contracts: parameterless bool and void callbacks, disposal with a flag, an index
 * holder, per-context walkability for path nodes, reset, undo/redo, and untyped value get/set.
 */
using System;

namespace Tools
{
    public delegate bool EventBool();

    public delegate void EventVoid();

    public interface IDisposable2
    {
        void Dispose();
        bool IsDisposed { get; }
    }

    public interface IIndexedObject
    {
        int Index { get; set; }
    }

    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext inContext);
    }

    public interface IReset
    {
        void Reset(object obj);
    }

    interface IUndoEvent
    {
        void Undo();
        void Redo();
    }

    interface IValue
    {
        object GetValue();
        void SetValue(object Value);
    }
}
