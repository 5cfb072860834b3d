/*
 * Keeps a growable array of T whose slots are handed out as contiguous runs: Add places a whole
 * input array and returns its start index, and Remove resets a run to new T() and gives it back.
 * Free space is a list of index/length blocks, and endSpotIndex names the block that reaches the
 * end of Data, or is -1 when the last slot is in use. Add takes the smallest block that fits, and
 * if none fits it grows Data. Freed runs merge with touching or overlapping blocks, and the
 * callbacks report each add, resize and remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

namespace Tools
{
    /// <summary>
    /// This class holds a dynamic array that automatically expands and contracts
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AutoArray<T> where T : new()
    {
        public T[] Data;
        private readonly List<Position> freeBlocks;
        public int FreeBlocks { get { return freeBlocks.Count; } }
        int increment, maxSize;
        int freeSpots;
        int endSpotIndex;
        public int Length { get { return Data.Length; } }

        /// <summary>
        /// The array is passed by ref, so a handler sees Data after Array.Resize has replaced it.
        /// </summary>
        public delegate void ArrayChangeEvent(ref T[] array, int index, int length);
        public ArrayChangeEvent OnAdd;
        public ArrayChangeEvent OnRemove;
        public ArrayChangeEvent OnAddResize;

        private struct Position
        {
            public int Index, Length;
            public Position(int index, int length) { Index = index; Length = length; }
            public int LastIndex { get { return Index + Length; } }
        }

        public AutoArray(int size, int onFullIncrement)
        {
            freeSpots = size;
            maxSize = maxSize;
            increment = onFullIncrement;
            Data = new T[size];

            // The whole initial array starts as one free block, which is also the end block, hence
            // endSpotIndex 0.
            freeBlocks = new List<Position> { new Position(0, size) };
            endSpotIndex = 0;

        }

        public int Add(T[] data)
        {
            if (data.Length == 0) return -1;

            int freeIndex = -1, freeBestLength = 0;
            bool resized = false;
            for (int i = 0; i < freeBlocks.Count; i++)
            {
                if (freeBlocks[i].Length >= data.Length)
                {
                    // Best fit: among the blocks that are long enough the shortest wins, and on a
                    // tie the earlier one is kept.
                    if (freeIndex == -1 || freeBlocks[i].Length < freeBestLength)
                    {
                        freeIndex = i;
                        freeBestLength = freeBlocks[i].Length;
                    }
                }
            }
            if (freeIndex == -1)
            {
                // The end block is stretched to data.Length + increment, or a new block of that
                // length is added at the old end, and Data is resized to that block's end.
                // Example: Data of length 10 with end block (8,2), adding 5 items at increment 4,
                // makes the block (8,9) and resizes Data to 17, writes slots 8 to 12 and leaves
                // (13,4) as the end block.
                if (endSpotIndex >= 0)
                {
                    freeIndex = endSpotIndex;
                    changeFree(freeIndex, freeBlocks[freeIndex].Index, data.Length + increment);
                }
                else
                    freeIndex = addFree(Data.Length, data.Length + increment);

                int newIndex = freeBlocks[freeIndex].Index + freeBlocks[freeIndex].Length;
                Array.Resize(ref Data, newIndex);
                // This is needed because changeFree and addFree compared against Data.Length
                // before the resize, so neither of them marked the grown block as the end block.
                endSpotIndex = freeIndex;
                resized = true;
            }


            //copy data
            Position free = freeBlocks[freeIndex];
            // The data is copied to the front of the chosen block, and the block then shrinks from
            // its front, or is removed if it was used exactly. After growth OnAddResize fires
            // instead of OnAdd, and OnAdd still fires if OnAddResize is unset.
            for (int i = 0; i < data.Length; i++)
                Data[free.Index + i] = data[i];

            //handle freeblocks
            if (free.Length == data.Length)
                removeFree(freeIndex);
            else
                changeFree(freeIndex, free.Index + data.Length, free.Length - data.Length);

            //events
            if (resized && OnAddResize != null)
                OnAddResize(ref Data, free.Index, data.Length);
            else if (OnAdd != null)
                OnAdd(ref Data, free.Index, data.Length);

            return free.Index;
        }

        public void Remove(int index, int length)
        {
            if (length <= 0) return;
            if (index < 0 || index >= Data.Length) return;


            for (int i = 0; i < length; i++)
                Data[index + i] = new T();

            TryCombine(index, length);

            if (OnRemove != null)
                OnRemove(ref Data, index, length);
        }

        /// <summary>
        /// Merges the range with the first block it touches or overlaps, removes that block and
        /// recurses on the union until nothing touches it, then adds the union as one block; free
        /// blocks (0,4) and (6,3) with Remove(4,2) become (0,6) and then (0,9).
        /// </summary>
        private void TryCombine(int index, int length)
        {
            for (int i = 0; i < freeBlocks.Count; i++)
            {
                Position free = freeBlocks[i];
                // A range that is already one free block stays as it is.
                if (free.Index == index && free.Length == length)
                    return;
                if (free.Index + free.Length == index) //free before
                {
                    removeFree(i);
                    TryCombine(free.Index, free.Length + length);
                    return;
                }
                else if (index + length == free.Index) //free after
                {
                    removeFree(i);
                    TryCombine(index, free.Length + length);
                    return;
                }
                else if (index >= free.Index && index <= free.Index + free.Length) //front overlap
                {
                    removeFree(i);
                    // When the range starts inside the block, the union runs from the block's
                    // start to whichever end reaches further: block (2,5) with range (4,6) gives
                    // (2,8).
                    TryCombine(free.Index, Math.Max(free.Length, length + index - free.Index));
                    return;
                }
                else if (free.Index >= index && free.Index <= index + length) //overlap front
                {
                    removeFree(i);
                    TryCombine(index, Math.Max(length, free.Length + free.Index - index));
                    return;
                }
            }
            addFree(index, length);
        }

        private void removeFree(int index)
        {
            // Keeps endSpotIndex on the same block after RemoveAt shifts the later entries down
            // one place.
            if (index == endSpotIndex)
                endSpotIndex = -1;
            else if (index < endSpotIndex)
                endSpotIndex--;

            freeBlocks.RemoveAt(index);
        }

        private int addFree(int index, int length)
        {
            freeBlocks.Add(new Position(index, length));

            if (index + length == Data.Length)
                endSpotIndex = freeBlocks.Count - 1;

            return freeBlocks.Count - 1;
        }

        private void changeFree(int freeIndex, int index, int length)
        {
            freeBlocks[freeIndex] = new Position(index, length);
            if (freeIndex == endSpotIndex) endSpotIndex = -1;
            if (index + length == Data.Length) endSpotIndex = freeIndex;
        }

        public int CalculateFreeSpots()
        {
            int result = 0;
            for (int i = 0; i < freeBlocks.Count; i++)
                result += freeBlocks[i].Length;
            return result;
        }

        /// <summary>
        /// Everything from the end block's start onward is free, so that index is the length in
        /// use; with no end block the last slot is taken and the whole length counts.
        /// </summary>
        public int GetUsedLength()
        {
            if (endSpotIndex < 0)
                return Data.Length;
            else
                return freeBlocks[endSpotIndex].Index;
        }

        public Color[] GenerateFragmentationBitmap()
        {
            Color[] result = new Color[Data.Length];
            for (int i = 0; i < Data.Length; i++)
                result[i] = Color.Gray;

            for (int i = 0; i < freeBlocks.Count; i++)
                for (int j = 0; j < freeBlocks[i].Length; j++)
                    result[freeBlocks[i].Index + j] = Color.LightGreen;

            return result;
        }
    }
}
