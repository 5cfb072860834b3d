/*
 * Keeps a global undo history in two stacks: Add records a finished action and clears the redo
 * stack, Undo calls the latest action's Undo and moves it to the redo stack, and Redo calls its
 * Redo and moves it back. A game component reads the keyboard on each update and triggers these on
 * key combinations.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Input;

namespace Tools
{
    static class KeyCom
    {
        /// <summary>
        /// This is only the initial capacity of the history stack.
        /// </summary>
        static int historyLen = 200;
        static Stack<IUndoEvent> history = new Stack<IUndoEvent>(historyLen);
        static Stack<IUndoEvent> future = new Stack<IUndoEvent>();

        public static int UndoLength { get { return history.Count; } }
        public static int RedoLength { get { return future.Count; } }

        public static void Add(IUndoEvent undoEvent)
        {
            history.Push(undoEvent);
            future.Clear();
        }

        public static void Undo()
        {
            if(history.Count == 0) return;
            IUndoEvent ue = history.Pop();
            ue.Undo();
            future.Push(ue);
        }

        public static void Redo()
        {
            if (future.Count == 0) return;
            IUndoEvent ue = future.Pop();
            ue.Redo();
            history.Push(ue);
        }




        public class KeycheckComponent : Microsoft.Xna.Framework.GameComponent
        {
            public KeycheckComponent()
                : base(null)
            { ksLast = new KeyboardState(); }


            KeyboardState ks, ksLast;
            public Microsoft.Xna.Framework.Input.Keys UndoKey = Microsoft.Xna.Framework.Input.Keys.Z;
            public Microsoft.Xna.Framework.Input.Keys UndoModifier = Microsoft.Xna.Framework.Input.Keys.LeftControl;
            public Microsoft.Xna.Framework.Input.Keys RedoKey = Microsoft.Xna.Framework.Input.Keys.X;
            public Microsoft.Xna.Framework.Input.Keys RedoModifier = Microsoft.Xna.Framework.Input.Keys.LeftControl;

            public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
            {

                ksLast = ks;
                ks = Keyboard.GetState();

                // Comparing with the previous frame fires once per press, not on every frame the
                // key is held. Undo is tested first, so if both combinations match only undo runs.
                if (ks.IsKeyDown(UndoModifier) && ks.IsKeyDown(UndoKey) && ksLast.IsKeyUp(UndoKey))
                    KeyCom.Undo();

                else if (ks.IsKeyDown(RedoModifier) && ks.IsKeyDown(RedoKey) && ksLast.IsKeyUp(RedoKey))
                    KeyCom.Redo();

                base.Update(gameTime);
            }
        }
    }
}
