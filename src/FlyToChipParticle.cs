/// <summary>
/// The trail of an object flying to a chip.
/// </summary>
public class FlyToChipParticle : FlyParticleBase
{
}
