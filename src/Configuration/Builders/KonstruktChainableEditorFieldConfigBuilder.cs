/*
 * Configures one editor field while keeping access to its fieldset, so fields can be listed one
 * after another. Create wraps the property expression in a new KonstruktEditorFieldConfig. Field
 * settings from the base act on that config, while the fieldset members forward to the stored
 * fieldset builder.
 */
using Konstrukt.Configuration.Editors;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// The fieldset members here return either the fieldset builder or a new chainable field, so once
/// one is called this field's settings are no longer reachable through the chain.
/// </summary>
public class KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType> : KonstruktEditorFieldConfigBuilder<KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktEditorFieldsetConfigBuilder<TEntityType>
{
	/// <summary>
	/// Wrapped parent fieldset builder instance.
	/// </summary>
	private readonly KonstruktEditorFieldsetConfigBuilder<TEntityType> _fieldsetBuilder;

	protected override KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType> Builder => this;

	internal static KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, KonstruktEditorFieldsetConfigBuilder<TEntityType> fieldsetBuilder)
	{
		// The config is built from the property expression alone; any other field settings come
		// from later chained calls.
		KonstruktEditorFieldConfig config = new(propertyExpression);
		return new KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType>(context, config, fieldsetBuilder);
	}

	private KonstruktChainableEditorFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorFieldConfig config, KonstruktEditorFieldsetConfigBuilder<TEntityType> fieldsetBuilder) : base(context, config)
	{
		_fieldsetBuilder = fieldsetBuilder;
	}

	/// <summary>
	/// Sets visibility on the whole fieldset, not on this field, and returns the fieldset builder,
	/// so the chain leaves field level.
	/// </summary>
	public KonstruktEditorFieldsetConfigBuilder<TEntityType> SetVisibility(Predicate<KonstruktEditorFieldsetVisibilityContext> visibilityExpression) => _fieldsetBuilder.SetVisibility(visibilityExpression);
	/// <summary>
	/// TFieldValueType lets the next field have its own value type, separate from this field's
	/// TValueType; the result is a new chainable field, so the chain moves to it.
	/// </summary>
	public KonstruktChainableEditorFieldConfigBuilder<TEntityType, TFieldValueType> AddField<TFieldValueType>(Expression<Func<TEntityType, TFieldValueType>> fieldExpression) => _fieldsetBuilder.AddField<TFieldValueType>(fieldExpression);
	/// <summary>
	/// With a fieldConfig delegate or a ready field builder, the new field is set up separately and
	/// the chain returns to the fieldset.
	/// </summary>
	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TFieldValueType>(Expression<Func<TEntityType, TFieldValueType>> fieldExpression, Action<KonstruktEditorFieldConfigBuilder<TEntityType, TFieldValueType>> fieldConfig) => _fieldsetBuilder.AddField<TFieldValueType>(fieldExpression, fieldConfig);
	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TFieldValueType>(KonstruktEditorFieldConfigBuilder<TEntityType, TFieldValueType> fieldConfig) => _fieldsetBuilder.AddField<TFieldValueType>(fieldConfig);
}
