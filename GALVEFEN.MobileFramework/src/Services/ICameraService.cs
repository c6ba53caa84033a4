using System;

namespace GALVEFEN.MobileFramework.Services
{
    /// <summary>
    /// Help to operate the device camera
    /// </summary>
    public interface ICameraService : IService
    {

        /// <summary>
        /// Indicate when the snapshot is finished. 
        /// </summary>
        event EventHandler OnSnapshotComplete;

        /// <summary>
        /// Inicializa la clase del servicio de camara. Se presenta este servicio como ICameraService para que sea resuelto por el loader de servicios, pero luego en el servicio concreto 
        /// este método se trata de un modo diferente según la plataforma a la que esté destinado el servicio.
        /// </summary>
        /// <param name="args"></param>
        void InitCamera(params object[] args);
        
        /// <summary>
        /// Activa la camara para tomar imagenes
        /// </summary>
        void OpenCamera();

        /// <summary>
        /// Desactiva la camara para tomar imagenes
        /// </summary>
        void CloseCamera();

        /// <summary>
        /// Remove all resources.
        /// </summary>
        void DisposeCamera();
        
        /// <summary>
        /// Toma una imagen y la almacena en la ruta indicada por path con el nombre indicado por fileName
        /// </summary>
        /// <param name="path">Directorio donde se guardará la imagen</param>
        /// <param name="fileName">Nombre que recibirá la imagen, sin extensión</param>
        void Snapshot(string path, string fileName);
    }

}
