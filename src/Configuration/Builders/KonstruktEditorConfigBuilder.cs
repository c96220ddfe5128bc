/*
 * Holds tab builders for a collection's editor and builds them only in Build, so a tab can still
 * be changed after AddTab. AddTab with just a name returns the new tab builder; the other
 * overloads return this editor builder for chaining.
 */
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.Editors;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Builds the editor of a collection from its tabs.
/// </summary>
public class KonstruktEditorConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktEditorConfig>
{
	private readonly KonstruktCollection<KonstruktEditorTabConfigBuilder<TEntityType>> _tabBuilders;

	public static KonstruktEditorConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, Action<KonstruktEditorConfigBuilder<TEntityType>>? configure = null)
	{
		var builder = new KonstruktEditorConfigBuilder<TEntityType>(context, new KonstruktEditorConfig());
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktEditorConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorConfig config) : base(context, config)
	{
		_tabBuilders = new KonstruktCollection<KonstruktEditorTabConfigBuilder<TEntityType>>();
	}

	public KonstruktEditorTabConfigBuilder<TEntityType> AddTab(string name)
	{
		var builder = KonstruktEditorTabConfigBuilder<TEntityType>.Create(_context, name);
		AddTab(builder);
		return builder;
	}

	public KonstruktEditorConfigBuilder<TEntityType> AddTab(string name, Action<KonstruktEditorTabConfigBuilder<TEntityType>> tabConfig)
		=> AddTab(KonstruktEditorTabConfigBuilder<TEntityType>.Create(_context, name, tabConfig));

	public KonstruktEditorConfigBuilder<TEntityType> AddTab(KonstruktEditorTabConfigBuilder<TEntityType> tabConfig)
	{
		_tabBuilders.Add(tabConfig);
		return this;
	}

	public override KonstruktEditorConfig Build()
	{
		// Builds each tab, which in turn builds its fieldsets and sidebar, and replaces Tabs with
		// the results.
		_config.Tabs = new KonstruktCollection<KonstruktEditorTabConfig>(_tabBuilders.Select(x => x.Build()));
		return _config;
	}
}
