// Label printing and download for the PrintLabel component (imported as a module).

function base64ToBlob(base64) {
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    return new Blob([bytes], { type: 'application/pdf' });
}

// Prints a PDF through a hidden frame; where the browser cannot print the frame, the PDF opens in
// a new tab to be printed from there.
function printBlob(blob) {
    const url = URL.createObjectURL(blob);
    const frame = document.createElement('iframe');
    frame.style.cssText = 'position:fixed;right:0;bottom:0;width:0;height:0;border:0;';
    frame.onload = () => {
        try {
            frame.contentWindow.focus();
            frame.contentWindow.print();
        } catch {
            window.open(url, '_blank');
        }
        setTimeout(() => { frame.remove(); URL.revokeObjectURL(url); }, 60000);
    };
    frame.src = url;
    document.body.appendChild(frame);
}

export function printPdfBase64(base64) {
    printBlob(base64ToBlob(base64));
}

export async function printPdfStream(streamReference) {
    const buffer = await streamReference.arrayBuffer();
    printBlob(new Blob([buffer], { type: 'application/pdf' }));
}

export function downloadPdfBase64(fileName, base64) {
    const url = URL.createObjectURL(base64ToBlob(base64));
    const anchor = document.createElement('a');
    anchor.href = url;
    anchor.download = fileName;
    anchor.click();
    anchor.remove();
    setTimeout(() => URL.revokeObjectURL(url), 10000);
}
