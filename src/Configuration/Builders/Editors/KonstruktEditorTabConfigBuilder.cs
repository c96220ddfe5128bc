/*
 * Collects fieldset builders and an optional sidebar builder for one editor tab and keeps them
 * unbuilt until Build. Build builds each child and writes the results onto the tab config it
 * returns. Because children are built only then, settings made on a fieldset or sidebar builder
 * after it was added still count. AddFieldset with just a name returns the new fieldset builder;
 * the other overloads return the tab builder.
 */
using Konstrukt.Collections;
using Konstrukt.Configuration.Editors;

namespace Konstrukt.Configuration.Builders.Editors;

/// <summary>
/// Builds an editor tab: its fieldsets, its sidebar and its visibility.
/// </summary>
public class KonstruktEditorTabConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktEditorTabConfig>
{
	private readonly KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>> _fieldsetBuilders;
	/// <summary>
	/// Stays null until Sidebar is first called; a tab whose sidebar is never requested builds with
	/// a null Sidebar.
	/// </summary>
	private KonstruktEditorTabSidebarConfigBuilder<TEntityType>? _sidebarBuilder;

	public static KonstruktEditorTabConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, Action<KonstruktEditorTabConfigBuilder<TEntityType>>? configure = null)
	{
		var builder = new KonstruktEditorTabConfigBuilder<TEntityType>(context, new KonstruktEditorTabConfig(name));
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktEditorTabConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorTabConfig config) : base(context, config)
	{
		_fieldsetBuilders = new KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>>();
	}

	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddFieldset(string name)
	{
		var builder = KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create(_context, name);
		AddFieldset(builder);
		return builder;
	}

	public KonstruktEditorTabConfigBuilder<TEntityType> AddFieldset(string name, Action<KonstruktEditorFieldsetConfigBuilder<TEntityType>> fieldsetConfig)
		=> AddFieldset(KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create(_context, name, fieldsetConfig));

	public KonstruktEditorTabConfigBuilder<TEntityType> AddFieldset(KonstruktEditorFieldsetConfigBuilder<TEntityType> fieldsetConfig)
	{
		_fieldsetBuilders.Add(fieldsetConfig);
		return this;
	}

	/// <summary>
	/// Gives the tab a sidebar, or the one it already has.
	/// </summary>
	public KonstruktEditorTabSidebarConfigBuilder<TEntityType> Sidebar()
		=> _sidebarBuilder ??= KonstruktEditorTabSidebarConfigBuilder<TEntityType>.Create(_context);

	public KonstruktEditorTabConfigBuilder<TEntityType> Sidebar(Action<KonstruktEditorTabSidebarConfigBuilder<TEntityType>> sidebarConfig)
	{
		// Runs the callback on the same lazily created sidebar, so several Sidebar calls add to
		// one sidebar rather than replacing it.
		sidebarConfig(Sidebar());
		return this;
	}

	public KonstruktEditorTabConfigBuilder<TEntityType> SetVisibility(Predicate<KonstruktEditorTabVisibilityContext> visibilityExpression)
	{
		// Replaces any predicate set earlier; only the last call counts.
		_config.VisibilityExpression = visibilityExpression;
		return this;
	}

	public override KonstruktEditorTabConfig Build()
	{
		// Builds every fieldset builder anew on each Build call and replaces the tab's Fieldsets
		// with a fresh collection.
		_config.Fieldsets = new KonstruktCollection<KonstruktEditorFieldsetConfig>(_fieldsetBuilders.Select(x => x.Build()));
		_config.Sidebar = _sidebarBuilder?.Build()!;
		return _config;
	}
}
