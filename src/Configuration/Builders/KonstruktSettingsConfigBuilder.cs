/*
 * Collects editor fieldset builders for one entity type and turns them into a settings config.
 * Create makes the config from the entity type and passes it to the private constructor, which
 * runs the optional configure callback. AddFieldset calls queue fieldset builders, and Build
 * converts them into the config's Fieldsets.
 */
namespace Konstrukt.Configuration.Builders;

public class KonstruktSettingsConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktSettingsConfig>
	where TEntityType : new()
{
	public static KonstruktSettingsConfigBuilder<TEntityType> Create(
		KonstruktConfigBuilderContext context,
		Action<KonstruktSettingsConfigBuilder<TEntityType>>? configure = null)
	{
		var config = new KonstruktSettingsConfig( typeof( TEntityType ) );

		return new KonstruktSettingsConfigBuilder<TEntityType>( context, config, configure );
	}

	private KonstruktSettingsConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktSettingsConfig config,
		Action<KonstruktSettingsConfigBuilder<TEntityType>>? configure = null)
		: base( context, config )
	{
		// The list must exist before configure runs below, because a callback that calls
		// AddFieldset adds to it.
		this._fieldsetBuilders = new Konstrukt.Collections.KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>>();

		configure?.Invoke( this );
	}

	public KonstruktEditorFieldsetConfigBuilder<TEntityType> AddFieldset(string name)
	{
		// Returns the fieldset builder rather than this, so the caller keeps configuring the
		// fieldset by chaining on the result. The callback overload returns this settings builder
		// instead.
		var fieldsetConfig = KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create( this._context, name );

		this.AddFieldset( fieldsetConfig );

		return fieldsetConfig;
	}

	public KonstruktSettingsConfigBuilder<TEntityType> AddFieldset(
		string name,
		Action<KonstruktEditorFieldsetConfigBuilder<TEntityType>> fieldsetConfig)
	{
		return this.AddFieldset( KonstruktEditorFieldsetConfigBuilder<TEntityType>.Create( this._context, name, fieldsetConfig ) );
	}

	public KonstruktSettingsConfigBuilder<TEntityType> AddFieldset(
		KonstruktEditorFieldsetConfigBuilder<TEntityType> fieldsetConfig)
	{
		this._fieldsetBuilders.Add( fieldsetConfig );

		return this;
	}

	public override KonstruktSettingsConfig Build()
	{
		// Each Build assigns a new collection made from the queued fieldset builders, so fieldsets
		// added after a Build appear only when Build runs again.
		this._config.Fieldsets = new Konstrukt.Collections.KonstruktCollection<KonstruktEditorFieldsetConfig>(
			this._fieldsetBuilders.Select( x => x.Build() ) );

		return this._config;
	}

	private readonly Konstrukt.Collections.KonstruktCollection<KonstruktEditorFieldsetConfigBuilder<TEntityType>> _fieldsetBuilders;
}
