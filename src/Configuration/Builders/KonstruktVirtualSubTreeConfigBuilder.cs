using Konstrukt.Configuration.Builders.VirtualSubTrees;
using Konstrukt.Extensions;
using Umbraco.Cms.Core.Trees;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// A set of items injected into an existing tree, identified by section and tree alias, and shown
/// only where the visibility predicate matches.
/// </summary>
public class KonstruktVirtualSubTreeConfigBuilder : KonstruktVirtualSubTreeContainerConfigBuilder<KonstruktVirtualSubTreeConfigBuilder, KonstruktVirtualSubTreeConfig>
{
	public static KonstruktVirtualSubTreeConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string sectionAlias,
		string treeAlias,
		Predicate<KonstruktVirtualSubTreeFilterContext> visibility,
		Action<KonstruktVirtualSubTreeConfigBuilder>? configure = null)
	{
		var config = new KonstruktVirtualSubTreeConfig( sectionAlias, treeAlias, visibility );

		return new KonstruktVirtualSubTreeConfigBuilder( context, config, configure );
	}

	/// <summary>
	/// For a sub-tree added under an extended tree, whose section and tree aliases are set from
	/// that tree when it builds.
	/// </summary>
	public static KonstruktVirtualSubTreeConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp,
		Action<KonstruktVirtualSubTreeConfigBuilder>? configure = null)
		=> Create( context, null!, null!, visibilityExp, configure );

	protected override KonstruktVirtualSubTreeConfigBuilder Builder => this;

	private KonstruktVirtualSubTreeConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktVirtualSubTreeConfig config,
		Action<KonstruktVirtualSubTreeConfigBuilder>? configure)
		: base( context, config )
	{
		configure?.Invoke( this );
	}

	public KonstruktVirtualSubTreeConfigBuilder PositionBefore(Predicate<TreeNode> matchExp)
	{
		// Before and After share one position setting, so the last call wins.
		this._config.RelativePosition = new KonstruktRelativePosition<TreeNode>()
		{
			MatchExp = matchExp,
			Type = KonstruktRelativePositionType.Before
		};

		return this;
	}

	public KonstruktVirtualSubTreeConfigBuilder PositionAfter(Predicate<TreeNode> matchExp)
	{
		this._config.RelativePosition = new KonstruktRelativePosition<TreeNode>()
		{
			MatchExp = matchExp,
			Type = KonstruktRelativePositionType.After
		};

		return this;
	}

	public KonstruktVirtualSubTreeConfigBuilder PositionAtIndex(int index)
	{
		// Sets the ordinal directly; this is separate from RelativePosition, which is not cleared
		// here.
		this._config.Ordinal = index;

		return this;
	}

	public override KonstruktVirtualSubTreeConfig Build()
	{
		// The base build must run first so Items holds the built children before collections are
		// picked from it.
		base.Build();

		// Items holds the collections at every depth, those inside folders included, so all are
		// copied into Collections, keyed by alias. Running Build twice would add the same alias again.
		this._config.Items.Values.OfType<KonstruktCollectionConfig>().ForEach( itm => { this._config.Collections.Add(itm.Alias, itm); });

		return this._config;
	}
}
