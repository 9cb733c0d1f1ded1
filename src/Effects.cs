/*
 * Builds common UI pieces and configures particle emitters. The UI helpers create a header label
 * and a big scaling button with an optional badge, and shrink labels, sprites or spacers to a
 * maximum width. Each InitEmitter_ method does nothing when given a null emitter. Otherwise it
 * writes a full preset into the emitter, places its source at pos, and uses size for speed, spread
 * or particle size depending on the preset. It then derives emissionRate from maxParticles,
 * lifespan and duration, and zeroes the emit counter, elapsed time and particle count.
 */
using UnityEngine;

public class Effects
{
	
	/// <summary>
	/// Uses Font_Big with anchorY 0.5, so the label's y is its vertical centre, and colours it with
	/// HEADER_TEXT_COLOR.
	/// </summary>
	public static FLabel CreateHeader (string text)
	{
		FLabel header = new FLabel ("Font_Big", text);
		header.anchorY = 0.5f;
		header.color = Defines.HEADER_TEXT_COLOR;
		return header;
	}
	
	/// <summary>
	/// With no badgeElementName the button gets a plain label; otherwise it gets a label plus the
	/// named badge. The anchor line then reads button.label after either path.
	/// </summary>
	public static FButtonScale CreateBigButton (string element, string text, string badgeElementName = null)
	{
		FButtonScale button = new FButtonScale (element, 10);
		if (badgeElementName == null)
			button.AddLabel ("Font", text, Defines.BUTTON_TEXT_COLOR);
		else
			button.AddLabelAndBadge ("Font", text, badgeElementName, Defines.BUTTON_TEXT_COLOR);
		button.label.anchorY = 0.55f;
		return button;
	}
	
	/// <summary>
	/// Only ever shrinks: a 200-wide label with maxWidth 150 gets scale 0.75, while a label at or
	/// under maxWidth keeps its current scale.
	/// </summary>
	public static void ScaleToFitWidth (FLabel label, float maxWidth)
	{
		if (label.textRect.width > maxWidth)
			label.scale = maxWidth / label.textRect.width;
	}
	
	/// <summary>
	/// Same shrink-only rule, measured by sprite.width.
	/// </summary>
	public static void ScaleToFitWidth (FSprite sprite, float maxWidth)
	{
		if (sprite.width > maxWidth)
			sprite.scale = maxWidth / sprite.width;
	}
	
	/// <summary>
	/// Same shrink-only rule for spacers.
	/// </summary>
	public static void ScaleToFitWidth (FSpacer spacer, float maxWidth)
	{
		if (spacer.width > maxWidth)
			spacer.scale = maxWidth / spacer.width;
	}
	
#region Particle Effects
	
	
	/// <summary>
	/// Star burst of 20 particles fired in all directions from one point at speed size, shrinking
	/// to nothing while their alpha fades to zero.
	/// </summary>
	public static void InitEmitter_Medal_Star_Blast (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = 0.7f;
		e.particleLifespanVariance = 0.3f;
		e.duration = .01f;
		e.maxParticles = 20;
		e.angle = 360;
		e.angleVariance = 360;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		// Multiplying size by 0 gives zero spread, so size only sets the launch speed here.
		e.sourcePositionVariance.x = size * 0;
		e.sourcePositionVariance.y = size * 0;
		e.moveEaseMethod = EaseMethods.easeMethodOutQuint;
		e.speed = size;
		e.speedVariance = size * 0;
		e.startParticleSize = .4f;
		e.startParticleSizeVariance = .2f;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 0.5f;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodInCirc;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 0;
		e.rotatePerSecondVariance = 0;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		// The rate is the larger of maxParticles over lifespan and maxParticles over duration.
		// Here 20 / 0.7 ≈ 28.6 and 20 / 0.01 = 2000, so the rate is 2000 per second, and 2000 ×
		// 0.01 = 20, the full particle count.
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		// These counters start again from zero, so a reused emitter does not carry over counts
		// from its previous run.
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
	/// <summary>
	/// Same setup as the medal star burst except for 16 particles and a larger 0.6 start size; its
	/// rate works out to 16 / 0.01 = 1600 per second.
	/// </summary>
	public static void InitEmitter_Mushroom_Star_Blast (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = 0.7f;
		e.particleLifespanVariance = 0.3f;
		e.duration = .01f;
		e.maxParticles = 16;
		e.angle = 360;
		e.angleVariance = 360;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		e.sourcePositionVariance.x = size * 0;
		e.sourcePositionVariance.y = size * 0;
		e.moveEaseMethod = EaseMethods.easeMethodOutQuint;
		e.speed = size;
		e.speedVariance = size * 0;
		e.startParticleSize = .6f;
		e.startParticleSizeVariance = .2f;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 0.5f;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodInCirc;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 0;
		e.rotatePerSecondVariance = 0;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
	/// <summary>
	/// Three particles of fixed size equal to size, spinning at 5000 per second with variance 2500
	/// and fading over 0.75 seconds. The rate is max(3 / 0.75 = 4, 3 / 0.01 = 300) = 300.
	/// </summary>
	public static void InitEmitter_Medal_Halo_Blast (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = .75f;
		e.particleLifespanVariance = 0f;
		e.duration = .01f;
		e.maxParticles = 3;
		e.angle = 0;
		e.angleVariance = 0;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		e.sourcePositionVariance.x = 0;
		e.sourcePositionVariance.y = 0;
		e.moveEaseMethod = EaseMethods.easeMethodFixed;
		// Speed 0 with no gravity, radial or tangential acceleration keeps these particles at pos.
		e.speed = 0;
		e.speedVariance = 0;
		e.startParticleSize = size;
		e.startParticleSizeVariance = 0;
		e.finishParticleSize = size;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodLinear;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 0;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodLinear;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 5000;
		e.rotatePerSecondVariance = 2500;
		e.rotationEnd = 360;
		e.rotationEndVariance = 360;
		e.rotationStart = 360;
		e.rotationStartVariance = 360;
		e.rotationEaseMethod = EaseMethods.easeMethodFixed;
		// rotationType is set only in this preset and the sparkle preset; the other presets leave
		// the emitter's existing value.
		e.rotationType = RotationTypes.PerSecond;
		e.radialAccelVariance = 0;
		e.radialAcceleration = 0;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
	/// <summary>
	/// Gravity-type shower spread across the full screen width around pos and pulled down at 500,
	/// with HSL colouring instead of start and finish colours.
	/// </summary>
	public static void InitEmitter_Line_Star_Blast (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Gravity;
		e.particleLifespan = 1.25f;
		e.particleLifespanVariance = .25f;
		e.duration = .05f;
		// The count depends on quality: 75 on High, 25 otherwise. With High the rate is max(75 /
		// 1.25 = 60, 75 / 0.05 = 1500) = 1500 per second; otherwise it is 25 / 0.05 = 500.
		e.maxParticles = Settings.instance.qualityLevel != QualityLevel.High ? 25 : 75;
		e.angle = 90;
		e.angleVariance = 90;
		e.gravity.x = 0;
		e.gravity.y = -500;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		// Reads Futile.screen.width on every call, so the spread follows the current screen width.
		e.sourcePositionVariance.x = Futile.screen.width;
		e.sourcePositionVariance.y = 0;
		e.moveEaseMethod = EaseMethods.easeMethodOutQuint;
		e.speed = 200;
		e.speedVariance = 100;
		e.startParticleSize = 2;
		e.startParticleSizeVariance = .1f;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodLinear;
		// colorTypes and the hsl, saturation and lumination fields are set only in this preset,
		// which in turn leaves startColor and finishColor as the emitter already had them.
		e.colorTypes = ColorTypes.HSL;
		e.hslProgress = 0;
		e.hslProgressVariance = 1;
		e.hslSpeed = 0.5f;
		e.hslSpeedVariance = 0.5f;
		e.saturation = 0.8f;
		e.saturationVariance = 0;
		e.lumination = 0.7f;
		e.luminationVariance = 0;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 0;
		e.rotatePerSecondVariance = 0;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
	
	/// <summary>
	/// Dust puff of 5 particles whose spread and speed scale with size: size 20 gives position
	/// variance 10 by 5, and speed 20 with variance 5.
	/// </summary>
	public static void InitEmitter_Land_Dust (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = 0.5f;
		e.particleLifespanVariance = 0.5f;
		e.duration = .01f;
		e.maxParticles = 5;
		e.angle = 90;
		e.angleVariance = 90;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		e.sourcePositionVariance.x = size * 0.5f;
		e.sourcePositionVariance.y = size * 0.25f;
		e.moveEaseMethod = EaseMethods.easeMethodOutCubic;
		e.speed = size;
		e.speedVariance = size * 0.25f;
		e.startParticleSize = .5f;
		e.startParticleSizeVariance = .4f;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 1;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodInCirc;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 0;
		e.rotatePerSecondVariance = 0;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}

	/// <summary>
	/// Same as the landing dust but with one particle and a 0.7 second lifespan; the rate is max(1
	/// / 0.7 ≈ 1.4, 1 / 0.01 = 100) = 100.
	/// </summary>
	public static void InitEmitter_Walk_Dust (ParticleEmitter e, Vector2 pos, float size)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = 0.7f;
		e.particleLifespanVariance = 0.5f;
		e.duration = .01f;
		e.maxParticles = 1;
		e.angle = 90;
		e.angleVariance = 90;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		e.sourcePositionVariance.x = size * 0.5f;
		e.sourcePositionVariance.y = size * 0.25f;
		e.moveEaseMethod = EaseMethods.easeMethodOutCubic;
		e.speed = size;
		e.speedVariance = size * 0.25f;
		e.startParticleSize = .5f;
		e.startParticleSizeVariance = .4f;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 1;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodInCirc;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 0;
		e.rotatePerSecondVariance = 0;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
	/// <summary>
	/// Stationary sparkles spread around pos by 0.6 × size, spinning and shrinking to nothing; the
	/// caller sets the particle cap through maxNrOfParticles.
	/// </summary>
	public static void InitEmitter_Medal_Sparkle (ParticleEmitter e, Vector2 pos, float size, int maxNrOfParticles)
	{
		if (e == null)
			return;
		e.emitterType = ParticleTypes.Linear;
		e.particleLifespan = .6f;
		e.particleLifespanVariance = .2f;
		// A duration of -1 makes maxParticles / duration negative, so Mathf.Max below takes the
		// lifespan term: 10 particles give 10 / 0.6 ≈ 16.7 per second.
		e.duration = -1f;
		e.maxParticles = maxNrOfParticles;
		e.angle = 360;
		e.angleVariance = 360;
		e.gravity.x = 0;
		e.gravity.y = 0;
		e.spawnType = EmitterSpawnTypes.Point;
		e.sourcePosition.x = pos.x;
		e.sourcePosition.y = pos.y;
		e.sourcePositionVariance.x = size * 0.6f;
		e.sourcePositionVariance.y = size * 0.6f;
		e.moveEaseMethod = EaseMethods.easeMethodFixed;
		e.speed = 0;
		e.speedVariance = 0;
		e.startParticleSize = 1;
		e.startParticleSizeVariance = 0;
		e.finishParticleSize = 0;
		e.finishParticleSizeVariance = 0;
		e.particleSizeEaseMethod = EaseMethods.easeMethodInCirc;
		e.startColor.a = 1;
		e.startColor.b = 1;
		e.startColor.g = 1;
		e.startColor.r = 1;
		e.startColorVariance.a = 0;
		e.startColorVariance.b = 0;
		e.startColorVariance.g = 0;
		e.startColorVariance.r = 0;
		e.finishColor.a = 0;
		e.finishColor.b = 1;
		e.finishColor.g = 1;
		e.finishColor.r = 1;
		e.finishColorVariance.a = 0;
		e.finishColorVariance.b = 0;
		e.finishColorVariance.g = 0;
		e.finishColorVariance.r = 0;
		e.fadeParticlesIn = true;
		e.colorEaseMethod = EaseMethods.easeMethodInCirc;
		e.maxRadius = 0;
		e.maxRadiusVariance = 0;
		e.minRadius = 0;
		e.rotatePerSecond = 5000;
		e.rotatePerSecondVariance = 1000;
		e.rotationEnd = 90;
		e.rotationEndVariance = 90;
		e.rotationStart = 90;
		e.rotationStartVariance = 90;
		e.rotationType = RotationTypes.PerSecond;
		e.rotationEaseMethod = EaseMethods.easeMethodLinear;
		e.radialAccelVariance = 0;
		e.radialAcceleration = -150;
		e.tangentialAccelVariance = 0;
		e.tangentialAcceleration = 0;
		// With maxNrOfParticles 0 both terms are zero, so the emission rate comes out as 0.
		float max_particles_per_sec = e.maxParticles / e.particleLifespan;
		float max_particles_per_dur = e.maxParticles / e.duration;
		e.emissionRate = Mathf.Max (max_particles_per_sec, max_particles_per_dur);
		e.emitCounter = 0;
		e.elapsedTime = 0;
		e.particleCount = 0;
	}
	
#endregion
}
