/*
 * Builds a card config for an entity type through a fluent API. Create turns the card name into a
 * lowercase alias, wraps name, icon and where clause in a KonstruktCardConfig, and runs an
 * optional configure callback on the new builder. The generic base supplies SetFormat, SetColor
 * and SetSuffix, each of which writes to the config and returns Builder so calls chain.
 */
using Konstrukt.Configuration.Cards;
using System;
using System.Linq.Expressions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public class KonstruktCardConfigBuilder<TEntityType> : KonstruktCardConfigBuilder<KonstruktCardConfigBuilder<TEntityType>, KonstruktCardConfig>, IKonstruktCardConfigBuilder<TEntityType>
{
	protected override KonstruktCardConfigBuilder<TEntityType> Builder => this;

	/// <summary>
	/// Shorthand that passes a null icon to the overload below.
	/// </summary>
	public static KonstruktCardConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>>? configure = null)
		=> Create(context, name, null, whereClause, configure);

	public static KonstruktCardConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, string? icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>>? configure = null)
	{
		// The alias is the name passed through ToSafeAlias with the context's ShortStringHelper
		// and then lowercased, so names whose safe aliases differ only in case end up with the
		// same alias; the fourth argument is passed as null.
		KonstruktCardConfig config = new(name.ToSafeAlias(context.ShortStringHelper).ToLower(), name, icon, null, whereClause);
		return new KonstruktCardConfigBuilder<TEntityType>(context, config, configure);
	}

	/// <summary>
	/// configure runs only after the base constructor has stored config, so its setter calls land
	/// on this card's config; when it is null, the card keeps only what Create put in.
	/// </summary>
	private KonstruktCardConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCardConfig config, Action<KonstruktCardConfigBuilder<TEntityType>>? configure = null) : base(context, config)
	{
		// Run initial configuration
		if (configure != null) configure(this);
	}
}

public abstract class KonstruktCardConfigBuilder<TBuilder, TEntityType> : KonstruktItemConfigBuilder<TBuilder, KonstruktCardConfig> where TBuilder : KonstruktCardConfigBuilder<TBuilder, TEntityType>
{
	protected KonstruktCardConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCardConfig config) : base(context, config) { }

	public TBuilder SetFormat(Func<long, object> format)
	{
		_config.Format = format;
		return Builder;
	}

	public TBuilder SetColor(string color)
	{
		_config.Color = color;
		return Builder;
	}

	public TBuilder SetSuffix(string suffix)
	{
		_config.Suffix = suffix;
		return Builder;
	}
}
