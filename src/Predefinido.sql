-- Predefined data the system needs in order to work. No users: the first login runs the
-- setup wizard.

INSERT INTO Permisos (nombre, reservas, unidades, usuarios, ocupaciones, cuentas, cajas, operaciones, configuracion, bar, ventas, verificador, estadisticas)
VALUES ('Administrador', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);

INSERT INTO Interfaces (nombre, fondo, grilla, btnDown, btnHover, btnNormal)
VALUES ('Clásica', -986896, -1, -4926721, -3916, -2300176);

INSERT INTO Provincias (id, nombre) VALUES (1, 'Buenos Aires'), (2, 'Córdoba'), (3, 'Santa Fe'), (4, 'Mendoza'), (5, 'Ciudad Autónoma de Buenos Aires');
INSERT INTO Localidades (nombre, idProvincia) VALUES
('Mar del Plata', 1), ('La Plata', 1), ('Bahía Blanca', 1), ('Córdoba', 2), ('Villa Carlos Paz', 2),
('Rosario', 3), ('Santa Fe', 3), ('Mendoza', 4), ('San Rafael', 4), ('Buenos Aires', 5);

INSERT INTO Hotel (id, nombre, direccion, telefono, mail, web) VALUES (1, '', '', '', '', ''), (2, '', '', '', '', '');

INSERT INTO TiposLugares (id, descripcion, unidad, unidadExterna) VALUES
(1, 'Habitaciones', 1, 0), (2, 'Departamentos de terceros', 1, 1), (3, 'Cocheras', 0, 0);

INSERT INTO TiposCondiciones (id, nombre, color) VALUES (1, 'Limpia', -7278960), (2, 'Sucia', -1015680), (3, 'En reparación', -3618616);

INSERT INTO TiposReservas (id, nombre) VALUES (1, 'Matrimonial'), (2, 'Twin'), (3, 'Triple');

INSERT INTO Estados (id, nombre, color, cancelada) VALUES
(1, 'Pendiente de seña', -6536, 0), (2, 'Señada', -7876870, 0), (3, 'Confirmada', -7278960, 0),
(4, 'Vencida', -16776, 0), (5, 'Cancelada', -3618616, 1);
INSERT INTO EstadosSiguientes (idEstado, idSiguiente) VALUES
(1, 2), (1, 3), (1, 4), (1, 5), (2, 3), (2, 5), (3, 5), (4, 1), (4, 5), (5, 1);

INSERT INTO Origenes (id, descripcion) VALUES (1, 'Directo'), (2, 'Teléfono'), (3, 'Página web');

INSERT INTO Servicios (nombre) VALUES ('Desayuno'), ('Cochera'), ('Wi-Fi');
INSERT INTO Paquetes (nombre) VALUES ('Fin de semana largo'), ('Semana completa');

INSERT INTO FormasDePago (id, nombre, alteraCaja, verCuentas, enviarDatos, senia, pago, venta, ingreso, egreso) VALUES
(1, 'Efectivo', 1, 0, 0, 1, 1, 1, 1, 1),
(2, 'Transferencia', 0, 1, 1, 1, 1, 0, 1, 1),
(3, 'Depósito', 0, 1, 1, 1, 1, 0, 1, 0),
(4, 'Tarjeta', 0, 0, 0, 1, 1, 1, 1, 0),
(5, 'Contra asiento', 0, 1, 0, 0, 0, 0, 1, 1);

INSERT INTO Conceptos (id, descripcion) VALUES (1, 'Alojamiento'), (2, 'Bar'), (3, 'Gastos');
INSERT INTO Subconceptos (id, idConcepto, descripcion, ca) VALUES
(1, 1, 'Seña', 0), (2, 1, 'A cuenta', 0), (3, 1, 'Pago total', 0), (4, 2, 'Consumos', 0),
(5, 3, 'Limpieza', 0), (6, 3, 'Mantenimiento', 0), (7, 3, 'Sueldos', 0);

INSERT INTO Configuracion (id, alturaFilas, version, enviarEmail, idEstadoVencido, idSubconceptoACuenta, idSubconceptoSenia, idFormaPagoContraAsiento, servidorSmtp, puertoSmtp, sslSmtp, ultimoInforme)
VALUES (1, 25, '2.0', 1, 4, 2, 1, 5, '127.0.0.1', 2525, 0, NULL);

INSERT INTO TiposCambios (id, descripcion, frecuencia) VALUES (1, 'Blancos', 3), (2, 'Toallas', 2);
