/*
 * Collects fluent configuration for sections, existing sections, dashboards, context apps and
 * virtual sub trees, and turns it into one KonstruktConfig. Callers start with Create, register
 * child builders through the Add and With methods, then call Build once they are done. Each child
 * builder is stored in a dictionary keyed by its alias until Build runs. Build then creates every
 * child config and copies the trees, dashboards, context apps and virtual sub trees of sections
 * into flat lookups on the same KonstruktConfig. Every collection found is recorded along with the
 * config object that holds it.
 */
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.VirtualSubTrees;
using Konstrukt.Extensions;
using System;
using System.Linq;
using Umbraco.Cms.Core.Strings;
using Umbraco.Cms.Core.Trees;

namespace Konstrukt.Configuration.Builders {
    /// <summary>
    /// Root of the builder chain: it holds the KonstruktConfig instance that Build fills in and
    /// returns, plus one pending child builder map per kind of top level item.
    /// </summary>
    public class KonstruktConfigBuilder : KonstruktBaseConfigBuilder<KonstruktConfig> {

        #region Private Fields

        /// <summary>
        /// Each map is keyed by the alias that the child builder reports when it is added, not by
        /// the display name passed to the Add methods. The maps stay unbuilt until Build is called,
        /// so a child builder can still be configured after it has been added.
        /// </summary>
        private KonstruktDictionary<string, KonstruktSectionConfigBuilder> _sectionBuilders;
        private KonstruktDictionary<string, KonstruktWithSectionConfigBuilder> _withSectionBuilders;
        private KonstruktDictionary<string, KonstruktContextAppConfigBuilder> _contextAppBuilders;
        private KonstruktDictionary<string, KonstruktDashboardConfigBuilder> _dashboardBuilders;
        private KonstruktDictionary<string, KonstruktVirtualSubTreeConfigBuilder> _virtualSubTreeBuilders;


        #endregion

        /// <summary>
        /// The constructor is private, so this is the only way to get a root builder; it always
        /// starts from a new, empty KonstruktConfig.
        /// </summary>
        public static KonstruktConfigBuilder Create(KonstruktConfigBuilderContext context) {
            KonstruktConfig retVal = new KonstruktConfig();
            return new KonstruktConfigBuilder(context, retVal);
        }

        /// <summary>
        /// All five maps are created here so the Add methods and Build can use them without null
        /// checks.
        /// </summary>
        private KonstruktConfigBuilder(KonstruktConfigBuilderContext context, KonstruktConfig config)
            :base(context, config) {
            _sectionBuilders = new KonstruktDictionary<string, KonstruktSectionConfigBuilder>();
            _withSectionBuilders = new KonstruktDictionary<string, KonstruktWithSectionConfigBuilder>();
            _contextAppBuilders = new KonstruktDictionary<string, KonstruktContextAppConfigBuilder>();
            _virtualSubTreeBuilders = new KonstruktDictionary<string, KonstruktVirtualSubTreeConfigBuilder>();
            _dashboardBuilders = new KonstruktDictionary<string, KonstruktDashboardConfigBuilder>();
        }

        #region Section

        /// <summary>
        /// Returns the new section builder rather than this, so the caller can keep configuring the
        /// section directly. The builder is already registered, so later changes to it still appear
        /// in Build.
        /// </summary>
        public KonstruktSectionConfigBuilder AddSection(string name) {
            KonstruktSectionConfigBuilder retVal = KonstruktSectionConfigBuilder.Create(_context, name);
            AddSection(retVal);
            return retVal;
        }

        /// <summary>
        /// Returns this instead of the child, so that section setup done in the callback can be
        /// chained with further root level calls.
        /// </summary>
        public KonstruktConfigBuilder AddSection(string name, Action<KonstruktSectionConfigBuilder> sectionConfig) {
            return AddSection(KonstruktSectionConfigBuilder.Create(_context, name, sectionConfig));
        }

        /// <summary>
        /// The relative position only records the target alias and the direction; it is handed to
        /// the section builder, and this method does not check that beforeAlias exists.
        /// </summary>
        public KonstruktSectionConfigBuilder AddSectionBefore(string beforeAlias, string name) {
            KonstruktSectionConfigBuilder retVal = KonstruktSectionConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            });
            AddSection(retVal);
            return retVal;
        }

        public KonstruktConfigBuilder AddSectionBefore(string beforeAlias, string name, Action<KonstruktSectionConfigBuilder> sectionConfig) {
            return AddSection(KonstruktSectionConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            }, sectionConfig));
        }

        /// <summary>
        /// Works the same way as AddSectionBefore but with the After position type, using
        /// afterAlias as the target.
        /// </summary>
        public KonstruktSectionConfigBuilder AddSectionAfter(string afterAlias, string name) {
            KonstruktSectionConfigBuilder retVal = KonstruktSectionConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            });
            AddSection(retVal);
            return retVal;
        }

        public KonstruktConfigBuilder AddSectionAfter(string afterAlias, string name, Action<KonstruktSectionConfigBuilder> sectionConfig) {
            return AddSection(KonstruktSectionConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            }, sectionConfig));
        }

        /// <summary>
        /// Every Add and Before/After overload ends up here. The ordinal is taken from the map size
        /// before the insert, so the first section gets 1, the second 2 and so on. The ordinal
        /// reflects the order of registration, not any relative position.
        /// </summary>
        public KonstruktConfigBuilder AddSection(KonstruktSectionConfigBuilder sectionConfig) {
            _sectionBuilders.Add(sectionConfig.Alias, sectionConfig.SetOrdinal(_sectionBuilders.Count + 1));
            return this;
        }

        #endregion

        #region WithSection

        /// <summary>
        /// Makes a builder that is addressed by alias, with no display name, and registers it
        /// straight away. The caller gets that builder back to configure it further.
        /// </summary>
        public KonstruktWithSectionConfigBuilder WithSection(string alias) {
            KonstruktWithSectionConfigBuilder retVal = KonstruktWithSectionConfigBuilder.Create(_context, alias);
            WithSection(retVal);
            return retVal;
        }

        public KonstruktConfigBuilder WithSection(string alias, Action<KonstruktWithSectionConfigBuilder> withSectionConfig) {
            return WithSection(KonstruktWithSectionConfigBuilder.Create(_context, alias, withSectionConfig));
        }

        /// <summary>
        /// Numbered the same way as sections (count + 1 at insert time), but the count comes from
        /// the separate with-section map. A with-section and a section can therefore both have
        /// ordinal 1.
        /// </summary>
        public KonstruktConfigBuilder WithSection(KonstruktWithSectionConfigBuilder withSectionConfig) {
            _withSectionBuilders.Add(withSectionConfig.Alias, withSectionConfig.SetOrdinal(_withSectionBuilders.Count + 1));
            return this;
        }

        #endregion

        #region Context App

        [Obsolete("Use WithSection > WithTree > AddContextApp instead")]
        public KonstruktContextAppConfigBuilder AddContextApp(string name) {
            // The cast is needed because a bare null converts to both string and Action, which
            // would make the call ambiguous. With the cast, this overload forwards to the
            // name-plus-icon version with no icon.
            return AddContextApp(name, (string)null);
        }

        [Obsolete("Use WithSection > WithTree > AddContextApp instead")]
        public KonstruktConfigBuilder AddContextApp(string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(name, null, contextAppConfig);
        }

        [Obsolete("Use WithSection > WithTree > AddContextApp instead")]
        public KonstruktContextAppConfigBuilder AddContextApp(string name, string icon) {
            // Passes the icon through to the context app builder, then registers that builder
            // through the shared AddContextApp overload, which assigns its ordinal.
            KonstruktContextAppConfigBuilder retVal = KonstruktContextAppConfigBuilder.Create(_context, name, icon);
            AddContextApp(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddContextApp instead")]
        public KonstruktConfigBuilder AddContextApp(string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, contextAppConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppBefore instead")]
        public KonstruktContextAppConfigBuilder AddContextAppBefore(string beforeAlias, string name) {
            // The Before and After context app overloads only differ in the position type and in
            // whether an icon is passed. They all end up at the same registration method.
            KonstruktContextAppConfigBuilder retVal = KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            });
            AddContextApp(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppBefore instead")]
        public KonstruktConfigBuilder AddContextAppBefore(string beforeAlias, string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            }, contextAppConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppBefore instead")]
        public KonstruktContextAppConfigBuilder AddContextAppBefore(string beforeAlias, string name, string icon) {
            KonstruktContextAppConfigBuilder retVal = KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition() {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            });
            AddContextApp(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppBefore instead")]
        public KonstruktConfigBuilder AddContextAppBefore(string beforeAlias, string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            }, contextAppConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppAfter instead")]
        public KonstruktContextAppConfigBuilder AddContextAppAfter(string afterAlias, string name) {
            KonstruktContextAppConfigBuilder retVal = KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            });
            AddContextApp(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppAfter instead")]
        public KonstruktConfigBuilder AddContextAppAfter(string afterAlias, string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            }, contextAppConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppAfter instead")]
        public KonstruktContextAppConfigBuilder AddContextAppAfter(string afterAlias, string name, string icon) {
            KonstruktContextAppConfigBuilder retVal = KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition() {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            });
            AddContextApp(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddContextAppAfter instead")]
        public KonstruktConfigBuilder AddContextAppAfter(string afterAlias, string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) {
            return AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            }, contextAppConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddContextApp instead")]
        public KonstruktConfigBuilder AddContextApp(KonstruktContextAppConfigBuilder contextAppConfig) {
            // Context apps are numbered in registration order within their own map, just as
            // sections and with-sections are.
            _contextAppBuilders.Add(contextAppConfig.Alias, contextAppConfig.SetOrdinal(_contextAppBuilders.Count + 1));
            return this;
        }

        #endregion

        #region Dashboard

        [Obsolete("Use WithSection > AddDashboard instead")]
        public KonstruktDashboardConfigBuilder AddDashboard(string name) {
            KonstruktDashboardConfigBuilder retVal = KonstruktDashboardConfigBuilder.Create(_context, name);
            AddDashboard(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > AddDashboard instead")]
        public KonstruktConfigBuilder AddDashboard(string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) {
            return AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, dashboardConfig));
        }

        [Obsolete("Use WithSection > AddDashboardBefore instead")]
        public KonstruktDashboardConfigBuilder AddDashboardBefore(string beforeAlias, string name) {
            KonstruktDashboardConfigBuilder retVal = KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            });
            AddDashboard(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > AddDashboardBefore instead")]
        public KonstruktConfigBuilder AddDashboardBefore(string beforeAlias, string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) {
            return AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = beforeAlias,
                Type = KonstruktRelativePositionType.Before
            }, dashboardConfig));
        }

        [Obsolete("Use WithSection > AddDashboardAfter instead")]
        public KonstruktDashboardConfigBuilder AddDashboardAfter(string afterAlias, string name) {
            KonstruktDashboardConfigBuilder retVal = KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition() {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            });
            AddDashboard(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > AddDashboardAfter instead")]
        public KonstruktConfigBuilder AddDashboardAfter(string afterAlias, string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) {
            return AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition {
                TargetAlias = afterAlias,
                Type = KonstruktRelativePositionType.After
            }, dashboardConfig));
        }

        [Obsolete("Use WithSection > AddDashboard instead")]
        public KonstruktConfigBuilder AddDashboard(KonstruktDashboardConfigBuilder dashboardConfig) {
            // Unlike sections and context apps, dashboards get no ordinal here. Any ordering comes
            // only from what the dashboard builder itself holds.
            _dashboardBuilders.Add(dashboardConfig.Alias, dashboardConfig);
            return this;
        }

        #endregion

        #region VSubTree

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTree instead")]
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTree(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp) {
            // A virtual sub tree is targeted by section alias and tree alias. The visibility
            // predicate is passed on to the builder, which evaluates it later against a filter
            // context.
            KonstruktVirtualSubTreeConfigBuilder retVal = KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp);
            AddVirtualSubTree(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTree instead")]
        public KonstruktConfigBuilder AddVirtualSubTree(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) {
            return AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp, virtualNodeConfig));
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTree instead")]
        public KonstruktConfigBuilder AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder virtualNodeConfig) {
            // Like dashboards, virtual sub trees are stored without an ordinal. The key is the
            // alias the builder reports, not the section or tree alias passed in.
            _virtualSubTreeBuilders.Add(virtualNodeConfig.Alias, virtualNodeConfig);
            return this;
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTreeBefore instead")]
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTreeBefore(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp) {
            // The position is set after Create through PositionBefore, using a predicate on
            // TreeNode rather than a target alias. Nodes are therefore matched by a condition
            // instead of by a fixed name.
            KonstruktVirtualSubTreeConfigBuilder retVal = KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp)
                .PositionBefore(matchExp);
            AddVirtualSubTree(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTreeBefore instead")]
        public KonstruktConfigBuilder AddVirtualSubTreeBefore(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) {
            return AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp, virtualNodeConfig)
                .PositionBefore(matchExp));
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTreeAfter instead")]
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTreeAfter(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp) {
            // Matches the Before variant above, except that the match predicate is applied with
            // PositionAfter.
            KonstruktVirtualSubTreeConfigBuilder retVal = KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp)
                .PositionAfter(matchExp);
            AddVirtualSubTree(retVal);
            return retVal;
        }

        [Obsolete("Use WithSection > WithTree > AddVirtualSubTreeAfter instead")]
        public KonstruktConfigBuilder AddVirtualSubTreeAfter(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) {
            return AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, sectionAlias, treeAlias, visibilityExp, virtualNodeConfig)
                .PositionAfter(matchExp));
        }

        #endregion

        /// <summary>
        /// Runs in two phases. First it builds every directly registered child into _config. Then
        /// it copies nested items into the flat maps. The order of the steps matters, because the
        /// later collection loops read maps that the earlier steps fill.
        /// </summary>
        public override KonstruktConfig Build() {

            // Each builder is built lazily inside Select. The built config is stored under its own
            // alias, which may differ from the key the builder was registered under.
            _sectionBuilders.Values.Select(x => x.Build()).ForEach(b => {
                _config.Sections.Add(b.Alias, b);
            });

            _withSectionBuilders.Values.Select(x => x.Build()).ForEach(b => {
                _config.WithSections.Add(b.Alias, b);
            });

            // At this point Dashboards holds only the dashboards registered at root level. The
            // section loops below add their dashboards into the same map.
            _dashboardBuilders.Values.Select(x => x.Build()).ForEach(b => {
                _config.Dashboards.Add(b.Alias, b);
            });

            _contextAppBuilders.Values.Select(x => x.Build()).ForEach(b => {
                _config.ContextApps.Add(b.Alias, b);
            });

            _virtualSubTreeBuilders.Values.Select(x => x.Build()).ForEach(b => {
                _config.VirtualSubTrees.Add(b.Alias, b);
            });

            // Flattens each section: its trees, dashboards and collections are copied into the
            // root maps, so they can be found by alias without knowing which section they belong
            // to.
            foreach(KonstruktSectionConfig sectionConfig in _config.Sections.Values) {
                foreach (var tree in sectionConfig.Trees.Values) {
                    _config.Trees.Add(tree.Alias, tree);
                }
                foreach (var dashboard in sectionConfig.Dashboards.Values) {
                    _config.Dashboards.Add(dashboard.Alias, dashboard);
                }
                foreach(var collection in sectionConfig.Collections.Values) {
                    _config.Collections.Add(collection.Alias, collection);
                    // CollectionSourceMap records the owner of each collection. For example,
                    // collection "x" in section S maps "x" to S.
                    _config.CollectionSourceMap.Add(collection.Alias, sectionConfig);
                }
            }

            // With-sections contribute trees and dashboards in the same way as sections. Their
            // context apps and virtual sub trees come only from the nested WithTrees.
            foreach(var wsConfig in _config.WithSections.Values) {
                foreach(var tree in wsConfig.Trees.Values) {
                    _config.Trees.Add(tree.Alias, tree);
                }
                foreach(var dashboard in wsConfig.Dashboards.Values) {
                    _config.Dashboards.Add(dashboard.Alias, dashboard);
                }
                // Context apps and virtual sub trees declared under a with-tree are merged into
                // the same root maps that already hold the root level ones built above.
                foreach(var wtConfig in wsConfig.WithTrees.Values) {
                    foreach(var contextApp in wtConfig.ContextApps.Values) {
                        _config.ContextApps.Add(contextApp.Alias, contextApp);
                    }
                    foreach(var vsubTree in wtConfig.VirtualSubTrees.Values) {
                        _config.VirtualSubTrees.Add(vsubTree.Alias, vsubTree);
                    }
                }
                foreach(var collection in wsConfig.Collections.Values) {
                    _config.Collections.Add(collection.Alias, collection);
                    _config.CollectionSourceMap.Add(collection.Alias, wsConfig);
                }
            }

            // This loop has to run after both section loops. By then Dashboards also contains the
            // dashboards of sections and with-sections, so their collections are registered too,
            // with the dashboard as the source.
            foreach (var dashboard in _config.Dashboards.Values) {
                foreach (var collection in dashboard.Collections.Values) {
                    _config.Collections.Add(collection.Alias, collection);
                    _config.CollectionSourceMap.Add(collection.Alias, dashboard);
                }
            }

            // Covers both root level context apps and those merged from with-trees. Each of their
            // collections is mapped back to its context app.
            foreach (var contextApp in _config.ContextApps.Values) {
                foreach (var collection in contextApp.Collections.Values) {
                    _config.Collections.Add(collection.Alias, collection);
                    _config.CollectionSourceMap.Add(collection.Alias, contextApp);
                }
            }

            // As with context apps, this covers virtual sub trees from the root and from
            // with-trees. Each collection is mapped to the virtual sub tree that holds it.
            foreach (var vsubTree in _config.VirtualSubTrees.Values) {
                foreach (var collection in vsubTree.Collections.Values) {
                    _config.Collections.Add(collection.Alias, collection);
                    _config.CollectionSourceMap.Add(collection.Alias, vsubTree);
                }
            }

            // Returns the same instance that Create made, now filled by the steps above.
            return _config;
        }
    }
}
