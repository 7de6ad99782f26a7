// Stand-in for xLua's LuaTable: a handle on a MoonSharp table with xLua's Get/Set/SetMetaTable.
using System;
using MoonSharp.Interpreter;

namespace XLua
{
    public class LuaTable : IDisposable
    {
        internal readonly LuaEnv env;
        internal readonly Table table;

        internal LuaTable(LuaEnv env, Table table)
        {
            this.env = env;
            this.table = table;
        }

        public TValue Get<TValue>(string key)
        {
            return (TValue)LuaBridge.ToClr(env, table.Get(key), typeof(TValue));
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = (TValue)LuaBridge.ToClr(env, table.Get(LuaBridge.ToLua(env.script, key)), typeof(TValue));
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table.Set(LuaBridge.ToLua(env.script, key), LuaBridge.ToLua(env.script, value));
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            table.MetaTable = metaTable != null ? metaTable.table : null;
        }

        public int Length { get { return table.Length; } }

        /// <summary>
        /// Does nothing here; xLua's Dispose releases the table's reference in the Lua state.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return "table :" + table.GetHashCode();
        }
    }
}
