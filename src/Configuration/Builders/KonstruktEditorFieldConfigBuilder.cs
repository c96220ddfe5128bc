/*
 * Configures one editor field, given by a property expression, through setters that each write one
 * property of the field config and return the concrete builder. The standalone class only supplies
 * itself as Builder, while the abstract class holds the setters, so a subclass overriding Builder
 * gets setters returning its own type. Setters route into one another: the DataType overloads into
 * the DataTypeReference one, and the formatting MakeReadOnly into the parameterless one, which
 * sets an always-true predicate.
 */
using System.Linq.Expressions;
using Konstrukt.Configuration.Editors;
using Konstrukt.Mapping;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Standalone editor field builder whose fluent calls return itself.
/// </summary>
public class KonstruktEditorFieldConfigBuilder<TEntityType, TValueType> : KonstruktEditorFieldConfigBuilder<KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktEditorFieldConfigBuilder<TEntityType>
{
	protected override KonstruktEditorFieldConfigBuilder<TEntityType, TValueType> Builder => this;

	public static KonstruktEditorFieldConfigBuilder<TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, Action<KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>>? configure = null)
	{
		var builder = new KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>(context, new KonstruktEditorFieldConfig(propertyExpression));
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktEditorFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorFieldConfig config) : base(context, config) { }
}

/// <summary>
/// Shared editor field setters; TBuilder lets each setter return the concrete builder type.
/// </summary>
public abstract class KonstruktEditorFieldConfigBuilder<TBuilder, TEntityType, TValueType> : KonstruktBaseConfigBuilder<KonstruktEditorFieldConfig>, IKonstruktEditorFieldConfigBuilder<TEntityType>
	where TBuilder : KonstruktEditorFieldConfigBuilder<TBuilder, TEntityType, TValueType>
{
	/// <summary>
	/// Every setter returns this value, so chained calls continue on the subclass's type.
	/// </summary>
	protected abstract TBuilder Builder { get; }

	protected KonstruktEditorFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktEditorFieldConfig config) : base(context, config) { }

	public TBuilder SetLabel(string label)
	{
		_config.Label = label;
		return Builder;
	}

	public TBuilder SetDescription(string description)
	{
		_config.Description = description;
		return Builder;
	}

	public TBuilder MakeRequired()
	{
		_config.IsRequired = true;
		return Builder;
	}

	public TBuilder SetValidationRegex(string regex)
	{
		_config.ValidationRegex = regex;
		return Builder;
	}

	public TBuilder HideLabel()
	{
		_config.HideLabel = true;
		return Builder;
	}

	/// <summary>
	/// The id, key and name overloads only wrap their argument in a DataTypeReference; the latest
	/// call of any overload wins.
	/// </summary>
	public TBuilder SetDataType(int dataTypeId) => SetDataType(new DataTypeReference(dataTypeId));

	public TBuilder SetDataType(Guid dataTypeKey) => SetDataType(new DataTypeReference(dataTypeKey));

	public TBuilder SetDataType(string dataTypeName) => SetDataType(new DataTypeReference(dataTypeName));

	public TBuilder SetDataType(DataTypeReference dataType)
	{
		_config.DataType = dataType;
		return Builder;
	}

	public TBuilder SetValueMapper<TValueMapperType>() where TValueMapperType : KonstruktValueMapper
	{
		// Stores the mapper type, not an instance; either SetValueMapper overload replaces what
		// the other stored.
		_config.ValueMapper = new TypeOrInstance<KonstruktValueMapper>(typeof(TValueMapperType));
		return Builder;
	}

	public TBuilder SetValueMapper(KonstruktValueMapper valueMapper)
	{
		_config.ValueMapper = new TypeOrInstance<KonstruktValueMapper>(valueMapper);
		return Builder;
	}

	/// <summary>
	/// The value is captured once and returned on every call of the stored function, so a
	/// reference-type default is the same instance each time.
	/// </summary>
	public TBuilder SetDefaultValue(TValueType defaultValue) => SetDefaultValue(() => defaultValue);

	/// <summary>
	/// The function runs each time a new entity is opened, e.g. to default a date to now.
	/// </summary>
	public TBuilder SetDefaultValue(Func<TValueType> defaultValueFunc)
	{
		// Wraps the typed function so the config holds a function returning object; the caller's
		// function runs each time the wrapper is invoked, not here.
		_config.DefaultValueFunc = () => defaultValueFunc()!;
		return Builder;
	}

	/// <summary>
	/// An always-true predicate, replacing any conditional read-only predicate set earlier.
	/// </summary>
	public TBuilder MakeReadOnly() => MakeReadOnly(x => true);

	/// <summary>
	/// Read-only, showing the value through the format.
	/// </summary>
	public TBuilder MakeReadOnly(Func<TValueType, string> format)
	{
		// The mapper casts each incoming value to TValueType before formatting; the field is then
		// made read-only for every context, overriding an earlier conditional predicate unless
		// MakeReadOnly with a predicate is called afterwards.
		_config.ReadOnlyValueMapper = new TypeOrInstance<KonstruktValueMapper>(new ReadOnlyValueMapper(x => format((TValueType)x)));
		return MakeReadOnly();
	}

	public TBuilder MakeReadOnly(Predicate<KonstruktEditorFieldReadOnlyContext> readOnlyExpression)
	{
		_config.ReadOnlyExpression = readOnlyExpression;
		return Builder;
	}

	public TBuilder SetReadOnlyDataType(int dataTypeId) => SetReadOnlyDataType(new DataTypeReference(dataTypeId));

	public TBuilder SetReadOnlyDataType(Guid dataTypeKey) => SetReadOnlyDataType(new DataTypeReference(dataTypeKey));

	public TBuilder SetReadOnlyDataType(string dataTypeName) => SetReadOnlyDataType(new DataTypeReference(dataTypeName));

	public TBuilder SetReadOnlyDataType(DataTypeReference dataType)
	{
		_config.ReadOnlyDataType = dataType;
		return Builder;
	}

	public TBuilder SetVisibility(Predicate<KonstruktEditorFieldVisibilityContext> visibilityExpression)
	{
		_config.VisibilityExpression = visibilityExpression;
		return Builder;
	}
}
