/*
 * Holds fieldset builders for a tab's sidebar and builds them only when Build is called, writing
 * the built fieldsets onto the sidebar config it returns. AddFieldset with just a name returns the
 * new fieldset builder; the other overloads return the sidebar builder for further chaining.
 */
using Konstrukt.Collections;

namespace Konstrukt.Configuration.Builders.Editors;

/// <summary>
/// Builds the sidebar of an editor tab from its fieldsets.
/// </summary>
public class KonstruktEditorTabSidebarConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktEditorTabSidebarConfig>
{
	private readonly KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>> _fieldsetBuilders;

	public static KonstruktEditorTabSidebarConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, Action<KonstruktEditorTabSidebarConfigBuilder<TEntityType>>? configure = null)
	{
		// When configure is given it runs before Create returns, so fieldsets it adds are already
		// held by the returned builder.
		var builder = new KonstruktEditorTabSidebarConfigBuilder<TEntityType>(context, new KonstruktEditorTabSidebarConfig());
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktEditorTabSidebarConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorTabSidebarConfig config) : base(context, config)
	{
		_fieldsetBuilders = new KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>>();
	}

	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddFieldset(string name)
	{
		var builder = KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create(_context, name);
		AddFieldset(builder);
		return builder;
	}

	public KonstruktEditorTabSidebarConfigBuilder<TEntityType> AddFieldset(string name, Action<KonstruktEditorFieldsetConfigBuilder<TEntityType>> fieldsetConfig)
		=> AddFieldset(KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create(_context, name, fieldsetConfig));

	public KonstruktEditorTabSidebarConfigBuilder<TEntityType> AddFieldset(KonstruktEditorFieldsetConfigBuilder<TEntityType> fieldsetConfig)
	{
		_fieldsetBuilders.Add(fieldsetConfig);
		return this;
	}

	public override KonstruktEditorTabSidebarConfig Build()
	{
		// Each call rebuilds all held fieldset builders and replaces Fieldsets, returning the same
		// config instance every time.
		_config.Fieldsets = new KonstruktCollection<KonstruktEditorFieldsetConfig>(_fieldsetBuilders.Select(x => x.Build()));
		return _config;
	}
}
