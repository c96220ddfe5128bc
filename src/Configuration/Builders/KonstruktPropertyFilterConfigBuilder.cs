/*
 * Builds the settings of a filter on one entity property, all stored on a single
 * KonstruktPropertyFilterConfig made from the property expression. The abstract generic class
 * holds the setters: each writes to _config and returns Builder, which the subclass overrides so
 * chained calls keep the concrete builder type. The concrete class can only be made through
 * Create, which runs the optional configure action before handing the builder back.
 */
using System.Linq.Expressions;
using Konstrukt.Configuration.Builders.FilterOptions;
using Konstrukt.Configuration.Filters;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Standalone property filter builder whose fluent calls return itself.
/// </summary>
public class KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType> : KonstruktPropertyFilterConfigBuilder<KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktPropertyFilterConfigBuilder<TEntityType>
{
	/// <summary>
	/// Returning itself lets every inherited setter chain on this standalone builder.
	/// </summary>
	protected override KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType> Builder => this;

	public static KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, Action<KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>>? configure = null)
	{
		var builder = new KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>(context, new KonstruktPropertyFilterConfig(propertyExpression));
		// A null configure is skipped, so the caller still gets an unconfigured builder to set up
		// by chained calls.
		configure?.Invoke(builder);
		return builder;
	}

	/// <summary>
	/// Being private, this constructor leaves Create as the only way to make the builder.
	/// </summary>
	private KonstruktPropertyFilterConfigBuilder(KonstruktConfigBuilderContext context, KonstruktPropertyFilterConfig config) : base(context, config) { }
}

/// <summary>
/// Shared property filter setters; TBuilder lets each setter return the concrete builder type.
/// </summary>
public abstract class KonstruktPropertyFilterConfigBuilder<TBuilder, TEntityType, TValueType> : KonstruktBaseConfigBuilder<KonstruktPropertyFilterConfig>, IKonstruktPropertyFilterConfigBuilder<TEntityType>
	where TBuilder : KonstruktPropertyFilterConfigBuilder<TBuilder, TEntityType, TValueType>
{
	/// <summary>
	/// Setters return this rather than this class, so a chain such as SetLabel(...).SetMode(...)
	/// needs no cast.
	/// </summary>
	protected abstract TBuilder Builder { get; }

	protected KonstruktPropertyFilterConfigBuilder(KonstruktConfigBuilderContext context, KonstruktPropertyFilterConfig config) : base(context, config) { }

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

	/// <summary>
	/// Adds an option that matches the values equal to its key.
	/// </summary>
	public TBuilder AddOption(object key, string label)
	{
		_config.Options.Add(new KonstruktFilterOption<TValueType>(key, label));
		return Builder;
	}

	public TBuilder AddOption(object key, string label, Expression<Func<TValueType, bool>> compareExpression)
	{
		_config.Options.Add(new KonstruktFilterOption<TValueType>(key, label, compareExpression));
		return Builder;
	}

	public TBuilder SetOptionsBuilder<TOptionsBuilderType>() where TOptionsBuilderType : KonstruktFilterOptionsBuilder<TValueType>
	{
		// Records only the type, not an instance; this and the other overload assign the same
		// property, so the last call wins.
		_config.OptionsBuilder = new TypeOrInstance<IKonstruktFilterOptionsBuilder>(typeof(TOptionsBuilderType));
		return Builder;
	}

	public TBuilder SetOptionsBuilder(KonstruktFilterOptionsBuilder<TValueType> optionsBuilder)
	{
		_config.OptionsBuilder = new TypeOrInstance<IKonstruktFilterOptionsBuilder>(optionsBuilder);
		return Builder;
	}

	public TBuilder SetMode(KonstruktFilterMode mode)
	{
		// Overwrites any mode set earlier.
		_config.Mode = mode;
		return Builder;
	}
}
