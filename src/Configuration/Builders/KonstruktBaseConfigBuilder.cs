/*
 * Base for builders that fill in one config object of type TConfig. The constructor stores the
 * builder context and that config, and subclasses write their settings straight into _config.
 * Build hands back the same instance unless a subclass overrides it.
 */
using Konstrukt.Configuration.Builders;

namespace Konstrukt.Configuration.Builders;

public abstract class KonstruktBaseConfigBuilder<TConfig> : IBuilder<TConfig>
{
#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider adding the 'required' modifier or declaring as nullable.
	protected KonstruktConfigBuilderContext _context;
	protected TConfig _config;
#pragma warning restore CS8618 // Non-nullable field must contain a value when exiting constructor. Consider adding the 'required' modifier or declaring as nullable.

	protected KonstruktBaseConfigBuilder(KonstruktConfigBuilderContext context, TConfig config)
	{
		_context = context;
		_config = config;
	}

	public virtual TConfig Build() => _config;
}
