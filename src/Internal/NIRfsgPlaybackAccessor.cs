using System;
using System.Reflection;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn.Internal
{
    /// <summary>
    /// The playback assembly is loaded by reflection at call time, so this code has no compile-time
    /// dependency on it.
    /// </summary>
    public static class NIRfsgPlaybackAccessor
    {
        private const string PlaybackAssemblyFullyQualifiedName = "NationalInstruments.ModularInstruments.NIRfsgPlayback.Fx40";
        private const string AssemblyType = "NationalInstruments.ModularInstruments.NIRfsgPlayback.NIRfsgPlayback";
        private const string PlaybackMethodName = "ReadWaveformFromFileComplex";

        /// <summary>
        /// Reads the reference spectrum waveform from a file. 
        /// </summary>
        /// <typeparam name="T">Type of the reference waveform.</typeparam>
        /// <param name="filePath">The file path from where the reference waveform is read.</param>
        /// <param name="outputWaveform">Output waveform.</param>
        /// <param name="driverOperations">The object providing an interface to report errors, warnings and messages.</param>
        /// <returns> The status of the provided input. </returns>
        public static int ReadWaveformFromFileComplex<T>(string filePath, ref ComplexWaveform<T> outputWaveform, IDriverOperations driverOperations)
        {
            MethodInfo method;
            try
            {
                // The overload is selected by an exact signature, a string and a by-ref
                // ComplexWaveform<T>. Any failure to load the assembly, find the type or find the
                // method is rethrown as a single "DLL not found" error.
                method = Assembly.Load(PlaybackAssemblyFullyQualifiedName).GetType(AssemblyType).GetMethod(PlaybackMethodName, new Type[] { typeof(string), typeof(ComplexWaveform<T>).MakeByRefType() });
            }
            catch (Exception ex)
            {
                throw new Exception(Strings.PlaybackDllNotFound, ex);
            }

            int status = 0;
            try
            {
                // A by-ref argument passed through reflection is written back into the parameters
                // array. The waveform is therefore read from index 1 after the call.
                object[] parameters = new object[2] { filePath, null };
                method.Invoke(null, parameters);
                outputWaveform = (ComplexWaveform<T>)parameters[1];
            }
            catch (Exception ex)
            {
                // Reflection wraps the callee's exception in a TargetInvocationException, so the
                // real message is in InnerException. A read failure becomes a warning with status
                // -1 instead of an exception, and outputWaveform is left unchanged.
                driverOperations.AddDriverWarningNotification(Strings.ReadReferenceWaveformFailedMessage, $"{Strings.ReadReferenceWaveformFailedMessage}\n{ex.InnerException.Message}");
                status = -1;
            }

            return status;
        }

        /// <summary>
        /// Show the message with the file path from where the reference waveform is loaded.
        /// </summary>
        /// <param name="filePath">The file path from where the reference waveform is loaded.</param>
        /// <param name="driverOperations">The object providing an interface to report errors, warnings and messages.</param>
        public static void DisplayWaveformFilePathMessageNotification(string filePath, IDriverOperations driverOperations)
        {
            driverOperations.AddDriverMessageNotification(Strings.ReferenceWaveformSuccessfullyLoadedMessage, $"{filePath}\n{Strings.ReferenceWaveformSuccessfullyLoadedMessage}");
        }
    }
}
