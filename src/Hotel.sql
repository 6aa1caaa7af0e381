-- Tables of the HOTEL database (MariaDB).

CREATE TABLE Permisos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  reservas BOOL NOT NULL, unidades BOOL NOT NULL, usuarios BOOL NOT NULL, ocupaciones BOOL NOT NULL,
  cuentas BOOL NOT NULL, cajas BOOL NOT NULL, operaciones BOOL NOT NULL, configuracion BOOL NOT NULL,
  bar BOOL NOT NULL, ventas BOOL NOT NULL, verificador BOOL NOT NULL, estadisticas BOOL NOT NULL
);

CREATE TABLE Interfaces (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  fondo INT NOT NULL, grilla INT NOT NULL, btnDown INT NOT NULL, btnHover INT NOT NULL, btnNormal INT NOT NULL
);

CREATE TABLE Provincias (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(60) NOT NULL
);

CREATE TABLE Localidades (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(60) NOT NULL,
  idProvincia INT NOT NULL REFERENCES Provincias(id)
);

CREATE TABLE Usuarios (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(60) NOT NULL UNIQUE,
  dni INT NOT NULL,
  telefono VARCHAR(30), celular VARCHAR(30), direccion VARCHAR(100), mail VARCHAR(60),
  clave VARCHAR(64) NOT NULL,
  idLocalidad INT REFERENCES Localidades(id),
  idPermiso INT NOT NULL REFERENCES Permisos(id),
  idInterfaz INT NOT NULL REFERENCES Interfaces(id)
);

CREATE TABLE Clientes (
  dni INT PRIMARY KEY,
  nombre VARCHAR(100) NOT NULL,
  telefono VARCHAR(30), celular VARCHAR(30), direccion VARCHAR(100), mail VARCHAR(60),
  idLocalidad INT REFERENCES Localidades(id),
  profesion VARCHAR(100),
  fechaNac DATE,
  patente VARCHAR(20)
);

CREATE TABLE Propietarios (
  id INT AUTO_INCREMENT PRIMARY KEY,
  dni INT NOT NULL,
  nombre VARCHAR(100) NOT NULL,
  telefono VARCHAR(30), celular VARCHAR(30), direccion VARCHAR(100), mail VARCHAR(60),
  idLocalidad INT REFERENCES Localidades(id)
);

CREATE TABLE Bancos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(60) NOT NULL
);

CREATE TABLE Cuentas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idBanco INT NOT NULL REFERENCES Bancos(id),
  numero VARCHAR(40) NOT NULL,
  sucursal VARCHAR(40),
  idPropietario INT NOT NULL REFERENCES Propietarios(id),
  propia BOOL NOT NULL
);

CREATE TABLE Contratos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idCuenta INT NOT NULL REFERENCES Cuentas(id),
  descripcion VARCHAR(100) NOT NULL,
  desde DATE NOT NULL, hasta DATE NOT NULL,
  limiteMensual DECIMAL(14,2) NOT NULL, limiteTotal DECIMAL(14,2) NOT NULL,
  cerrado BOOL NOT NULL
);

-- Hotel: id 1 is the establishment, id 2 the real-estate agency.
CREATE TABLE Hotel (
  id INT PRIMARY KEY,
  nombre VARCHAR(100) NOT NULL, direccion VARCHAR(100) NOT NULL,
  telefono VARCHAR(30) NOT NULL, mail VARCHAR(60) NOT NULL, web VARCHAR(100) NOT NULL
);

CREATE TABLE TiposLugares (
  id INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(60) NOT NULL,
  unidad BOOL NOT NULL,
  unidadExterna BOOL NOT NULL
);

CREATE TABLE TiposCondiciones (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  color INT NOT NULL
);

CREATE TABLE TiposReservas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL
);

-- Lugares: units (with condition and setup), third-party units (description and owner)
-- and extra items, according to their place type.
CREATE TABLE Lugares (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  idTipoLugar INT NOT NULL REFERENCES TiposLugares(id),
  idTipoCondicion INT REFERENCES TiposCondiciones(id),
  idTipoReserva INT REFERENCES TiposReservas(id),
  descripcion VARCHAR(100),
  idPropietario INT REFERENCES Propietarios(id)
);

CREATE TABLE Estados (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  color INT NOT NULL,
  cancelada BOOL NOT NULL
);

CREATE TABLE EstadosSiguientes (
  idEstado INT NOT NULL REFERENCES Estados(id),
  idSiguiente INT NOT NULL REFERENCES Estados(id),
  PRIMARY KEY (idEstado, idSiguiente)
);

CREATE TABLE Origenes (
  id INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(60) NOT NULL
);

-- Catalogues that only have a name.
CREATE TABLE Servicios (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL
);

CREATE TABLE Paquetes (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL
);

CREATE TABLE TiposReparaciones (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL
);

CREATE TABLE Conceptos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(60) NOT NULL
);

CREATE TABLE Subconceptos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idConcepto INT NOT NULL REFERENCES Conceptos(id),
  descripcion VARCHAR(60) NOT NULL,
  ca BOOL NOT NULL,
  idUnidadExterna INT REFERENCES Lugares(id)
);

CREATE TABLE FormasDePago (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL UNIQUE,
  alteraCaja BOOL NOT NULL, verCuentas BOOL NOT NULL, enviarDatos BOOL NOT NULL, senia BOOL NOT NULL,
  pago BOOL NOT NULL, venta BOOL NOT NULL, ingreso BOOL NOT NULL, egreso BOOL NOT NULL
);

CREATE TABLE Configuracion (
  id INT PRIMARY KEY,
  alturaFilas INT NOT NULL,
  version VARCHAR(20) NOT NULL,
  enviarEmail BOOL NOT NULL,
  idEstadoVencido INT REFERENCES Estados(id),
  idSubconceptoACuenta INT REFERENCES Subconceptos(id),
  idSubconceptoSenia INT REFERENCES Subconceptos(id),
  idFormaPagoContraAsiento INT REFERENCES FormasDePago(id),
  servidorSmtp VARCHAR(100) NOT NULL,
  puertoSmtp INT NOT NULL,
  sslSmtp BOOL NOT NULL,
  horaCheckIn TIME NOT NULL DEFAULT '14:00', horaCheckOut TIME NOT NULL DEFAULT '10:00',
  ultimoInforme DATETIME
);

CREATE TABLE Reservas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  dniCliente INT NOT NULL REFERENCES Clientes(dni),
  idEstado INT NOT NULL REFERENCES Estados(id),
  idOrigen INT NOT NULL REFERENCES Origenes(id),
  idUsuario INT NOT NULL REFERENCES Usuarios(id),
  desde DATE NOT NULL, hasta DATE NOT NULL,
  creada DATETIME NOT NULL,
  comentarios VARCHAR(150) NOT NULL,
  observaciones VARCHAR(500) NOT NULL,
  comida INT NOT NULL,
  cerrada BOOL NOT NULL
);

CREATE TABLE Acompaniantes (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idReserva INT NOT NULL REFERENCES Reservas(id),
  nombre VARCHAR(100) NOT NULL
);

-- Ocupaciones: stays of a reservation (idReserva; compleja = of a unit, with pax and cot)
-- and causas that block the place (no reservation, with a description).
CREATE TABLE Ocupaciones (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idLugar INT NOT NULL REFERENCES Lugares(id),
  desde DATE NOT NULL, hasta DATE NOT NULL,
  idReserva INT REFERENCES Reservas(id),
  importe DECIMAL(14,2),
  compleja BOOL NOT NULL,
  pax INT,
  cuna BOOL,
  descripcion VARCHAR(200)
);

CREATE TABLE Cajas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  fecha DATE NOT NULL,
  cerrada BOOL NOT NULL
);

CREATE TABLE SaldosIniciales (
  idCaja INT NOT NULL REFERENCES Cajas(id),
  idFormaDePago INT NOT NULL REFERENCES FormasDePago(id),
  importe DECIMAL(14,2) NOT NULL,
  PRIMARY KEY (idCaja, idFormaDePago)
);

-- Cash register operations; with idOcupacion it is a payment of that stay, with senia a deposit.
CREATE TABLE Operaciones (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idCaja INT NOT NULL REFERENCES Cajas(id),
  idUsuario INT NOT NULL REFERENCES Usuarios(id),
  idFormaDePago INT NOT NULL REFERENCES FormasDePago(id),
  idSubconcepto INT NOT NULL REFERENCES Subconceptos(id),
  idContrato INT REFERENCES Contratos(id),
  importe DECIMAL(14,2) NOT NULL,
  comentario VARCHAR(200) NOT NULL,
  fecha DATETIME NOT NULL,
  esIngreso BOOL NOT NULL,
  vista BOOL NOT NULL,
  idOcupacion INT REFERENCES Ocupaciones(id),
  senia BOOL NOT NULL,
  pendiente BOOL NOT NULL,
  vencimiento DATE
);

CREATE TABLE Articulos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(100) NOT NULL,
  precio DECIMAL(14,2) NOT NULL
);

CREATE TABLE Ventas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idOcupacion INT NOT NULL REFERENCES Ocupaciones(id),
  idArticulo INT NOT NULL REFERENCES Articulos(id),
  cantidad INT NOT NULL,
  importe DECIMAL(14,2) NOT NULL,
  fecha DATETIME NOT NULL
);

-- Leyendas (mail templates): free ones (no state) or ones for a state and payment method.
CREATE TABLE Leyendas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  titulo VARCHAR(100) NOT NULL,
  descripcion VARCHAR(500) NOT NULL,
  idEstado INT REFERENCES Estados(id),
  idFormaDePago INT REFERENCES FormasDePago(id),
  predefinido BOOL NOT NULL
);

CREATE TABLE Notas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  idEmisor INT NOT NULL REFERENCES Usuarios(id),
  idReceptor INT NOT NULL REFERENCES Usuarios(id),
  escrito DATETIME NOT NULL,
  fecha DATETIME NOT NULL,
  nota VARCHAR(1000) NOT NULL,
  respuesta VARCHAR(1000) NOT NULL,
  mantenimiento BOOL NOT NULL,
  leida BOOL NOT NULL
);

-- Change records that the other workstations read (equipo = workstation that saved it).
CREATE TABLE Registros (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ocupacion INT NOT NULL, reserva INT NOT NULL, operacion INT NOT NULL, venta INT NOT NULL, lugar INT NOT NULL,
  agregar BOOL NOT NULL, modificar BOOL NOT NULL, eliminar BOOL NOT NULL,
  fecha DATETIME(3) NOT NULL,
  equipo VARCHAR(40) NOT NULL
);

-- Cleaning change types; frecuencia = every how many days of the stay the change is due.
CREATE TABLE TiposCambios (
  id INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(60) NOT NULL,
  frecuencia INT NOT NULL
);

-- Maids and the units each one cleans (one maid per unit).
CREATE TABLE Mucamas (
  id INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(60) NOT NULL
);

CREATE TABLE AsignacionesMucamas (
  idLugar INT PRIMARY KEY REFERENCES Lugares(id),
  idMucama INT NOT NULL REFERENCES Mucamas(id)
);
