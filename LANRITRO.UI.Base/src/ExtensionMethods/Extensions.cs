/*
 * Extension methods over dictionaries and lists of objects that yield WPF Grid or TreeViewItem
 * elements; overloads differ by dictionary key type and by header or grid-line arguments.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;

namespace LANRITRO.UI.ExtensionMethods
{
	public static class Extensions
	{
         /// <summary>
         /// Private, so callable only inside this class; the overload below differs only in its key
         /// type.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
		private static Grid ToGridHelper(this Dictionary<string, Object> dict, bool showGridLines = false)
		{
            return null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Grid ToGridHelper(this Dictionary<int, Object> dict, bool showGridLines = false)
        {
            return null;
        }

        /// <summary>
        /// Since showGridLines is optional but precedes params keys, a caller listing keys must
        /// pass showGridLines first or name it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid ToGrid(this Dictionary<string, Object> dict, bool showGridLines = false, params string[] keys)
		{
			return null;
		}

        /// <summary>
        /// With no keys given, keys arrives as an empty array rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static Grid ToGrid(this Dictionary<int, Object> dict, bool showGridLines = false, params int[] keys)
		{
            return null;
		}

        /// <summary>
        /// Generic types are invariant, so a Dictionary&lt;int, ...&gt; binds here, not to the
        /// object-keyed overload below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static TreeViewItem GetTreeViewItem(this Dictionary<int, List<Dictionary<string, Object>>> dict, string baseItemHeader, string childItemHeader)
		{
            return  null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeViewItem GetTreeViewItem(this Dictionary<object, List<Dictionary<string, Object>>> dict, string baseItemHeader, string childItemHeader)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeViewItem GetTreeViewItem(this Dictionary<string, Object> dict, string baseItemHeader, bool showgridLines = false)
        {
            return null;    
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static TreeViewItem GetTreeViewItem(this List<Dictionary<string, Object>> listDict, string baseItemHeader, bool showgridLines = false)
		{
            return null;    
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static Grid ToGrid(this List<List<Object>> list, bool showGridLines = false)
		{
            return null;    
		}
	}
}
