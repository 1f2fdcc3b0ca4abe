/*
 * Lets an object report the population it provides as one integer.
 */
namespace Assets.Scripts.Buildings {
	public interface IPopulationProvider {
		int GetProvidedPopulation();
	}
}
