/*
 * Holds field builders for one fieldset and builds them only in Build, writing the built fields
 * onto the fieldset config. Fields come either from a chainable builder, created and added at
 * once, or from a standalone builder; both are held through the shared field builder interface so
 * Build treats them alike.
 */
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Editors;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Builds a fieldset of an editor tab, sidebar or action settings form.
/// </summary>
public class KonstruktEditorFieldsetConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktEditorFieldsetConfig>, IKonstruktEditorFieldsetConfigBuilder<TEntityType>
{
	private readonly KonstruktCollection<IKonstruktEditorFieldConfigBuilder<TEntityType>> _fieldBuilders;

	public static KonstruktEditorFieldsetConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, Action<KonstruktEditorFieldsetConfigBuilder<TEntityType>>? configure = null)
	{
		var builder = new KonstruktEditorFieldsetConfigBuilder<TEntityType>(context, new KonstruktEditorFieldsetConfig(name));
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktEditorFieldsetConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorFieldsetConfig config) : base(context, config)
	{
		_fieldBuilders = new KonstruktCollection<IKonstruktEditorFieldConfigBuilder<TEntityType>>();
	}

	/// <summary>
	/// Replaces any predicate set earlier.
	/// </summary>
	public KonstruktEditorFieldsetConfigBuilder<TEntityType> SetVisibility(Predicate<KonstruktEditorFieldsetVisibilityContext> visibilityExpression)
	{
		_config.VisibilityExpression = visibilityExpression;
		return this;
	}

	public KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression)
	{
		// The chainable builder is handed this fieldset and added before it is returned, so
		// setters called on it afterwards still reach the built field.
		var builder = KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType>.Create(_context, fieldExpression, this);
		_fieldBuilders.Add(builder);
		return builder;
	}

	/// <summary>
	/// The callback runs inside Create, before the field is added.
	/// </summary>
	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression, Action<KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>> fieldConfig)
		=> AddField(KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>.Create(_context, fieldExpression, fieldConfig));

	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TValueType>(KonstruktEditorFieldConfigBuilder<TEntityType, TValueType> fieldConfig)
	{
		_fieldBuilders.Add(fieldConfig);
		return this;
	}

	public override KonstruktEditorFieldsetConfig Build()
	{
		// Every Build call rebuilds all held field builders and replaces Fields.
		_config.Fields = new KonstruktCollection<KonstruktEditorFieldConfig>(_fieldBuilders.Select(x => x.Build()));
		return _config;
	}
}
