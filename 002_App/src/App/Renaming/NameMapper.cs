using System;
using System.Collections.Generic;
using System.Linq;

using ChildSources;
using NamingAttributes;
using ParentRefs;
using Preloading;
using Text.Comparison;

namespace App.Renaming {
	/// <summary>
	/// Create an assistant to work with renaming maps
	/// </summary>
    [Label("MapRenameAssist")]
    public class NameMapper : Lifecycle.ComponentHost, IDisposable {
		/// <summary>
		/// The list of names to check
		/// </summary>        
		private readonly List<string> Names;
		
		/// <summary>
		/// The TreeSynchronizer to find text via
		/// </summary>
		private TreeSynchronizer TextProvider;
		
		/// <summary>
		/// The generator list being invoked to find possible names.
		/// </summary>
		private readonly List<NameGenerator> NameGenerators;

        /// <summary>
        /// The comparison logic.
        /// </summary>
        public AutocompleteStore Store { get; private set; }
		
		/// <summary>
		/// Initializes a new instance of the NameMapper class.
		/// </summary>
        public NameMapper(IEnumerable<NameGenerator> nameGenerators, INameComparer comparer) {
            // The generators are copied to a list, so later changes to the source sequence have no
            // effect.
            if (nameGenerators == null) throw new ArgumentNullException("nameGenerators");

            Store = new AutocompleteStore(comparer);
			
            Names = new List<string>();
            this.NameGenerators = nameGenerators.ToList();
        }			
		
		/// <summary>
		/// Load the names, optionally from a new provider.
		/// </summary>
        [Preload]
        public void LoadNames(TreeSynchronizer provider = null) {
            // A null argument keeps the provider set by an earlier call.
            if (provider != null) {
                this.TextProvider = provider;
            }

            // Clear everything out
            Names.Clear();
            // This throws if no provider has ever been given, since the previous provider is
            // reused when the argument is null.
            Names.AddRange(TextProvider.QueryChildItems(false).Select(a => a.Name));
        }
		
		/// <summary> 
		/// Check if the name is in use.
		/// </summary>
		/// <param name="name">The name to check if already used.</param>
		/// <returns>True if it already exists. False if not.</returns>
        public bool IsKnown(string name) {
            // The match is exact and case-sensitive, and it reflects only the most recent load.
            return Names.Contains(name);
        }
		
		/// <summary>
		/// Get possible new names for this map in the project.
		/// </summary>
		/// <param name="name">The name to check.</param>
		/// <returns>The possible names, or null if the name is not in use.</returns>        
        public IEnumerable<string> GenerateNames(string name) {
            // Each candidate is the original name followed by the generator's key and its
            // decorated transform, with one candidate per generator in list order. The sequence is
            // lazy, so generators run only when enumerated.
            return IsKnown(name) ? NameGenerators.Select(g => name + g.GetKey() + g.Decorate(g.Apply(name))) : null;
        }

		/// <summary>
		/// Rename the map as necessary if there are conflicts
		/// </summary>
		/// <param name="name">The name to check.</param>		
        public string ResolveName(string name) {
            // The name is recorded in the store before resolving, so the original name is stored,
            // not the replacement.
            Store.Add(name);
            if (IsKnown(name)) {
                // Only the first generator's candidate is taken, and it is not checked against the
                // known names, so it may still clash. With no generators the result is null.
                name = GenerateNames(name).FirstOrDefault();
            }

            return name;
        }

		/// <summary>
		/// Initialize the rename helper to start tracking this update
		/// </summary>
		/// <param name="name">The current file</param>
		public void Init(string name) {
            Store.Init(name);
		}

		/// <summary>
		/// Release all names to finish update
		/// </summary>
		public void Release() {
            // The check lets disposal run safely more than once.
            if (Store != null) {
                Store.Release();
            }
		}

        public void Dispose() {
            Release();
        }
    }
}
