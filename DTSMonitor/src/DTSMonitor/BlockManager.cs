/*
 * Keeps a process-wide table of block states keyed by arbitrary objects, created once on first
 * access through Instance. Callers push a state for a key, pop the key when done, and ask
 * isBlocked whether some key holds a given state or any state. Every access to the table takes the
 * same lock.
 */
using System;
using System.Collections.Generic;

namespace DTSMonitor
{
    public sealed class BlockManager
    {
        private BlockManager()
        {
            m_accessLock = new Object();
            m_blockStates = new Dictionary<Object, BlockState_e>();
        }
         #region implementation

        private static BlockManager _Instance = null;
        private static readonly Object _InstanceLock = new Object();

        /// <summary>
        /// The null check and the creation happen under one lock, so threads racing on first access
        /// all get the same object.
        /// </summary>
        public static BlockManager Instance
        {
            get
            {
                lock (BlockManager._InstanceLock)
                {
                    if (BlockManager._Instance == null)
                    {
                        BlockManager._Instance = new BlockManager();
                    }
                    return BlockManager._Instance;
                }
            }
        }

        #endregion

        public enum BlockState_e
        {
            BM_NONE = 0,
            BM_REFRESH
        }
        
        /// <summary>
        /// BM_NONE is refused with false because isBlocked uses it to mean any state. Pushing again
        /// for a key replaces that key's state.
        /// </summary>
        public bool pushBlockState(Object pObjID, BlockState_e state)
        {
            if (state == BlockState_e.BM_NONE)
                return false;

            lock (m_accessLock)
            {
                m_blockStates[pObjID] = state;                
            }
            return true;
        }

        /// <summary>
        /// Returns false when the key held no state.
        /// </summary>
        public bool popBlockState(Object pObjID)
        {
            bool result = false;

            lock (m_accessLock)
            {
                result = m_blockStates.Remove(pObjID);                
            }

            return result;
        }

        public bool isBlocked(BlockState_e state)
        {
            bool result = false;

            lock (m_accessLock)
            {
                if (state == BlockState_e.BM_NONE)
                {
                    result = (m_blockStates.Count > 0);                    
                }
                else
                {
                    result = m_blockStates.ContainsValue(state);                   
                }
            }

            return result;
        }

        #region data

        private readonly Object                             m_accessLock;                        
        private Dictionary<Object, BlockState_e>            m_blockStates;
        #endregion
    }
}
