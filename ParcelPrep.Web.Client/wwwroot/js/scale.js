// Postal scale over WebHID (USB HID point-of-sale scales, usage page 0x8D). Where the browser has
// no WebHID or no scale is chosen, the scale is reported as not connected.
(() => {
    const scaleFilter = { usagePage: 0x8D };
    let device = null;

    const report = (dotNet, connected, display, ounces) =>
        dotNet.invokeMethodAsync('SetScaleStatus', connected, display, ounces);

    const announce = (dotNet, d) =>
        dotNet.invokeMethodAsync('ConnectToScale', d.productName, String(d.vendorId), String(d.productId), String(d.opened));

    // Report: status, unit, signed exponent, weight (little endian). Units: 2 grams, 11 ounces, 12 pounds.
    const toOunces = (data) => {
        const unit = data.getUint8(1);
        const exponent = data.getInt8(2);
        const raw = data.getUint16(3, true) * Math.pow(10, exponent);
        if (unit === 2) return raw / 28.349523125;
        if (unit === 12) return raw * 16;
        return raw;
    };

    window.getDevices = async (dotNet) => {
        if (!navigator.hid) {
            await report(dotNet, false, 'No scale', '');
            return;
        }
        const devices = await navigator.hid.requestDevice({ filters: [scaleFilter] });
        if (devices.length === 0) {
            await report(dotNet, false, 'No scale', '');
            return;
        }
        device = devices[0];
        await announce(dotNet, device);
    };

    window.tryReconnectDevices = async (dotNet) => {
        const devices = navigator.hid ? await navigator.hid.getDevices() : [];
        if (devices.length === 0) {
            await report(dotNet, false, 'No scale', '');
            return;
        }
        device = devices[0];
        await announce(dotNet, device);
    };

    window.openDevice = async (dotNet) => {
        if (!device) return;
        if (!device.opened) await device.open();
        device.oninputreport = (e) => {
            const ounces = toOunces(e.data);
            report(dotNet, true, `${ounces.toFixed(1)} oz`, ounces.toFixed(2));
        };
    };

    window.forgetDevice = async (dotNet) => {
        if (device) {
            if (device.opened) await device.close();
            if (device.forget) await device.forget();
            device = null;
        }
        await report(dotNet, false, 'No scale', '');
    };
})();
