using System.Linq.Expressions;
using Konstrukt.Configuration.ListViews;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Standalone list view field builder whose fluent calls return itself.
/// </summary>
public class KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> : KonstruktListViewFieldConfigBuilder<KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktListViewFieldConfigBuilder<TEntityType>
{
	protected override KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> Builder => this;

	public static KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, Action<KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>>? configure = null)
	{
		var builder = new KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>(context, new KonstruktListViewFieldConfig(propertyExpression));
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktListViewFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktListViewFieldConfig config) : base(context, config) { }
}

/// <summary>
/// Shared list view field setters; TBuilder lets each setter return the concrete builder type.
/// </summary>
public abstract class KonstruktListViewFieldConfigBuilder<TBuilder, TEntityType, TValueType> : KonstruktBaseConfigBuilder<KonstruktListViewFieldConfig>, IKonstruktListViewFieldConfigBuilder<TEntityType>
	where TBuilder : KonstruktListViewFieldConfigBuilder<TBuilder, TEntityType, TValueType>
{
	protected abstract TBuilder Builder { get; }

	protected KonstruktListViewFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktListViewFieldConfig config) : base(context, config) { }

	public TBuilder SetHeading(string heading)
	{
		_config.Heading = heading;
		return Builder;
	}

	/// <summary>
	/// The formatter receives the field's value and the entity and returns the value to display.
	/// </summary>
	public TBuilder SetFormat(Func<TValueType, TEntityType, object> format)
	{
		_config.Format = (value, entity) => format((TValueType)value, (TEntityType)entity);
		return Builder;
	}

	public TBuilder SetView(string viewPath)
	{
		_config.View = viewPath;
		return Builder;
	}

	/// <summary>
	/// Sets the column width as a CSS value, e.g. 500px or 45%.
	/// </summary>
	public TBuilder SetWidth(string width)
	{
		_config.Width = width;
		return Builder;
	}

	public TBuilder SetVisibility(Predicate<KonstruktListViewFieldVisibilityContext> visibilityExpression)
	{
		_config.VisibilityExpression = visibilityExpression;
		return Builder;
	}
}
