/*
 * Declares timer modes, from disabled to synchronized average or sum, and absolute or relative
 * scaling.
 */
namespace PeldeVex.Forms.Monitor {
	
	public enum TimerMode { Disabled, Simple, SynchronizedAverage, SynchronizedSum }
		
	public enum ScaleMode { 
        Absolute, Relative 
	}
		
}
